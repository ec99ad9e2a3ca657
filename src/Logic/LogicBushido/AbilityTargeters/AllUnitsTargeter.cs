/*
 * Returns every hex the map reports as holding a unit, with no friend-or-foe or distance check. It
 * removes only hexes whose unit cannot receive this ability type. The given hex is not used.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class AllUnitsTargeter: AbstractAbilityTargeter
	{

		public AllUnitsTargeter (AbilityType abilitytype): base (abilitytype)
		{
		}

		public override List<Hex> GetAvailableHexs (Hex hex)
		{
			List<Hex> hexes = GameState.Instance.DynamycMap.GetAllUnitHex();
			hexes.RemoveAll(x=>{ return GameState.Instance.DynamycMap.GetUnitOnHex(x) != null && 
					GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType); });
			return hexes;
		}
	}
}
