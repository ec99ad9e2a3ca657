/*
 * A kick that also hits enemies standing next to both the attacker and the target, but only when
 * the kick deals positive damage. If no enemy fits, or the damage is zero or less, it falls back
 * to the base kick animation. Extra targets take the same damage, share one
 * MultipleTargetKickAnimation, and die only after that animation is queued.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;
using System;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionNodatySwing : ActionKickUnit
	{
		public ActionNodatySwing(ActionType type, object data) : base(type, data)
		{
		}

		protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
		{
			if (damage > 0)
			{
				List<Unit> units = GameState.Instance.DynamycMap.GetEnemyLiveUnitsForUser(attackUnit.OwnerId);
				// The two filters together keep live enemies that are exactly one hex from the
				// attacker and one hex from the defender, excluding the defender itself.
				units.RemoveAll(x => x.UniqId.Equals(defUnit.UniqId) || (GameState.Instance.DynamycMap.GetDistanceBetweenUnits(attackUnit, x) != 1));
				units.RemoveAll(x => GameState.Instance.DynamycMap.GetDistanceBetweenUnits(defUnit, x) != 1);
				
				if (units.Count > 0)
				{
					ApplyDamage(defUnit, Math.Abs(damage));

					// Despite its name, this list holds every extra target's id, whether or not
					// that unit dies.
					var unitsDead = new List<string>();

					foreach(Unit unit in units)
					{
						ApplyDamage(unit, damage);
						unitsDead.Add(unit.UniqId);
					}

					GameState.Instance.ViewUpdater.AddAnimation(AnimationType.MultipleTargetKickAnimation, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), AttackType.Aby, unitsDead, null);


					// Deaths are resolved after the multi-target animation is queued, so the hits
					// show before any death.
					foreach (Unit unit in units)
					{
						if (!unit.IsLive)
							UnitDie(unit);
					}
				}
				else
				{
					base.AnimateKick(attackUnit, defUnit, damage);
				}
			}
			else
			{
				base.AnimateKick(attackUnit, defUnit, damage);
			}
		}
	}
}
