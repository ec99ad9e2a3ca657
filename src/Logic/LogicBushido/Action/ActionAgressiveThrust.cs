/*
 * An ability attack in which only the attacker rolls, so the damage equals its ActivePoints with
 * no defender roll subtracted. Positive damage is applied to the defender and shown as a
 * successful Abx ability hit. Zero damage shows a parry, and a negative value queues nothing. The
 * attacker's moral is updated afterwards.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionAgressiveThrust : ActionKickUnit
    {
        public ActionAgressiveThrust(ActionType type, object data) : base(type, data)
        {
        }

        protected override void KickUnit(Unit attackUnit, Unit defUnit)
        {
            var dice = GetAndSaveAttackUnitDice(attackUnit, defUnit);
            int damage = dice.ActivePoints;

            AnimateKick(attackUnit, defUnit, damage);
            RecalculateMoral(dice, attackUnit);
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            if(damage > 0)
            {
                ApplyDamage(defUnit, Math.Abs(damage));
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKickAbility, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), AttackType.Abx);
            }
            else if (damage == 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ParryAbility, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), AttackType.Abx);
            }
        }
    }
}
