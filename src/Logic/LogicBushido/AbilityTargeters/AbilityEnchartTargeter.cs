/*
 * Lists the hexes of all enemies of the unit on the given hex, skipping units of tier 4 or higher
 * and units that are not live. No range, passability or line-of-sight check is applied.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	class AbilityEnchartTargeter:AbstractAbilityTargeter
	{
		public AbilityEnchartTargeter (AbilityType abilitytype): base (abilitytype){
		}
		public override List<Hex> GetAvailableHexs (Hex hex)
		{
			Unit unit = GameState.Instance.DynamycMap.GetUnitOnHex (hex);
			List<Unit> units = GameState.Instance.DynamycMap.GetAllEnemyUnit (unit.OwnerId);
			units.RemoveAll (x => x.Tier >= 4 || !x.IsLive);
			List<Hex> hexes = new List<Hex> ();
			units.ForEach (x => {
				hexes.Add (GameState.Instance.DynamycMap.GetUnitHex (x.UniqId));
			});
			return hexes;
		}
	}
}
