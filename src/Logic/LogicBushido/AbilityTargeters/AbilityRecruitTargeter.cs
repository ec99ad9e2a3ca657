/*
 * Starts from the map's enemy hexes for the unit on the given hex. It keeps only hexes holding a
 * unit that can receive this ability, has no RecruitDebuff applied, and is below tier 4.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using System.Linq;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.AbilityTargeters
{
	public class AbilityRecruitTargeter:AbstractAbilityTargeter
	{
		public AbilityRecruitTargeter (AbilityType abilitytype) : base (abilitytype)
		{
		}
		public override List<Hex> GetAvailableHexs(Hex hex)
		{
			List<Hex> hexes = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(GameState.Instance.DynamycMap.GetUnitOnHex(hex));
			// An empty hex, an immune unit or an already debuffed unit makes the condition true,
			// so the hex is removed. Otherwise the hex is removed only when the unit's tier is 4
			// or more.
			hexes.RemoveAll(x=>
				{ return (GameState.Instance.DynamycMap.GetUnitOnHex(x) != null && 
					!GameState.Instance.DynamycMap.GetUnitOnHex(x).CantUseAbilityOnUnit(_abilityType)
					&& !GameState.Instance.DynamycMap.GetUnitOnHex(x)
					.GetApplyedAbility().Any(a => a.AbilityType == AbilityType.RecruitDebuff)) ?
						GameState.Instance.DynamycMap.GetUnitOnHex(x).Tier >= 4 : true; });
			return hexes;
		}

	}
}
