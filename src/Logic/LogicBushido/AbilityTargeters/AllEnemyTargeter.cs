/*
 * Returns the map's enemy hexes for the unit on the given hex, minus those whose unit cannot
 * receive this ability type. No distance, passability or line-of-sight limit is applied here.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;


namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class AllEnemyTargeter: AbstractAbilityTargeter
	{
		public AllEnemyTargeter (AbilityType abilitytype): base (abilitytype)
		{
		}

		public override List<Hex> GetAvailableHexs(Hex hex)
		{
			List<Hex> hexes = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex));
			// The null check means a hex with no unit on it is never removed by this filter.
			hexes.RemoveAll(x=>{ return GameState.Instance.DynamycMap.GetUnitOnHex(x) != null && 
					GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType); });
			return hexes;
		}
	}
}
