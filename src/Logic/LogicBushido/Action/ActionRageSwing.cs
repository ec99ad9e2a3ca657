/*
 * A kick that can cleave into one extra enemy. On positive damage, it looks for live enemies one
 * hex from the attacker, excluding the defender. The first of these takes the same damage as the
 * defender, and both appear in one MultipleTargetKickAnimation. With no such enemy, or with zero
 * or negative damage, the base kick animation is used.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionRageSwing : ActionKickUnit
    {
        public ActionRageSwing(ActionType type, object data) : base(type, data) { }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            if (damage > 0)
            {
                List<Unit> units = GameState.Instance.DynamycMap.GetEnemyLiveUnitsForUser(attackUnit.OwnerId);
                // Unlike ActionNodatySwing, the extra target only needs to be next to the
                // attacker, not next to the defender.
                units.RemoveAll(x => x.UniqId.Equals(defUnit.UniqId) || (GameState.Instance.DynamycMap.GetDistanceBetweenUnits(attackUnit, x) != 1));
                if (units.Count > 0)
                {
                    // Only the first remaining unit, in the order GetEnemyLiveUnitsForUser
                    // returns, is hit. Example: with three adjacent enemies, one takes the extra
                    // damage.
                    Unit unit = units.First();
                    ApplyDamage(unit, damage);
                    ApplyDamage(defUnit, Math.Abs(damage));

                    List<string> unitsDead = new List<string>();
                    unitsDead.Add(unit.UniqId);

                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.MultipleTargetKickAnimation, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), AttackType.Abx, unitsDead);

                    // Only the extra target's death is resolved here, after its animation is
                    // queued.
                    if (!unit.IsLive)
                        UnitDie(unit);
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
