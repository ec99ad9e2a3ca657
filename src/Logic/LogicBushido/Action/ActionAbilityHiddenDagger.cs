/*
 * A kick action whose attacker always rolls Dice(3, unit). The sign of the resulting damage
 * chooses the outcome. Positive damage hits the defender, negative means the defender parried and
 * strikes back for the absolute value, and zero is a plain parry. Each outcome queues animations
 * typed as AttackType.Aby before any damage is applied.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionAbilityHiddenDagger : ActionKickUnit
    {

        public ActionAbilityHiddenDagger(ActionType type, object data)
            : base(type, data)
        {
        }

        /// <summary>
        /// Replaces the base dice with one built from 3 and the attacking unit.
        /// </summary>
        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return new Dice(3, unit);
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            // Positive damage: the attacker's hit animation plays, then the defender loses that
            // amount.
            if (damage > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKickAbility,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), AttackType.Aby);
                ApplyDamage(defUnit, Math.Abs(damage));
            }
            else if (damage < 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ParryAbility,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), AttackType.Aby);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKickAbility,
                    new Pair<string, string>(defUnit.UniqId, attackUnit.UniqId), AttackType.Aby);
                ApplyDamage(attackUnit, Math.Abs(damage));
            }
            else
            {
                // Zero damage only shows a parry; no unit is hurt.
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ParryAbility,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId),AttackType.Aby);
            }
        }
    }
}
