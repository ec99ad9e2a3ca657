/*
 * Instantly applies MakeMeleeDebuf to each enemy of the casting unit, as listed by the current
 * room, and shows that debuff's view.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using System.Collections.Generic;
namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityDivineWind : AbilityInstant
	{
		public AbilityDivineWind ()
		{
		}

		protected override void InstantDo ()
		{
			List<String> enemyList = GameState.Instance.CurrentRoom.GetEnemyListForUnit (Data.UnitUniqId);
			foreach (var enemyId in enemyList) {
				Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId (enemyId);
				// Enemy ids with no unit on the map, dead units and units that are not ranged are
				// skipped.
				if (unit != null && unit.IsLive && unit.IsRange) {
					unit.InitAndApplyAbility (AbilityType.MakeMeleeDebuf).ApplyViewForAbility ();
				}
			}
		}
	}
}
