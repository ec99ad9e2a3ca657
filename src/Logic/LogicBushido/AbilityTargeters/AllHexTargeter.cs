/*
 * Offers every hex on the map as a target, with no filtering by distance, occupancy or immunity.
 * The given hex is ignored.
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
	public class AllHexTargeter: AbstractAbilityTargeter
	{
		public AllHexTargeter (AbilityType abilitytype): base (abilitytype)
		{
		}

		public override List<Hex> GetAvailableHexs (Hex hex)
		{
			return GameState.Instance.DynamycMap.GetAllHexes();
		}
	}
}
