/*
 * Base kick between two units. KickUnitDo marks the attacker as kicking and the defender as the
 * target, and recalculates abilities. It then runs KickUnit and finishes with EndAttackAction.
 * KickUnit rolls and saves both sides' dice, passes the difference to AnimateKick and recalculates
 * both units' morale. Subclasses change the flow through the virtual hooks: ActionBeforeDice, the
 * dice getters, AnimateKick and AnimateKickAbility, or by replacing KickUnitDo entirely.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionKickUnit : ActionAbstractDamage
    {
        public ActionKickUnit(ActionType type, object data) : base(type, data) {}

        protected override void AbstractDamageDo()
        {
            KickUnitDo();
        }

        protected virtual void KickUnitDo()
        {
            // States and ability recalculation come before KickUnit, so they apply even when
            // ActionBeforeDice cancels the roll.
            _attackUnit.SetState(UnitState.Kick);
            _defUnit.SetState(UnitState.Target);
            GameState.Instance.DynamycMap.CalculateAllUnitAbilityes();
            KickUnit(_attackUnit, _defUnit);
            EndAttackAction(_attackUnit, _defUnit);
        }

        protected virtual void KickUnit(Unit attackUnit, Unit defUnit)
        {
            KickUnit(attackUnit, defUnit, true);
        }

        /// <summary>
        /// The two-argument KickUnit always passes save as true.
        /// </summary>
        protected virtual void KickUnit(Unit attackUnit, Unit defUnit, bool save)
        {
            // A false result skips the dice, damage, animation and morale. The caller still runs
            // EndAttackAction.
            if (!ActionBeforeDice())
            {
                return;
            }

            Dice aDice = GetAndSaveAttackUnitDice(attackUnit, defUnit, save);
            Dice dDice = GetAndSaveDefenderUnitDice(defUnit, attackUnit, save);
            // For example, 3 attacker points against 5 defender points give -2. AnimateKick then
            // treats that as a parry plus a counter-hit of 2 on the attacker.
            var rez = aDice.ActivePoints - dDice.ActivePoints;
            AnimateKick(attackUnit, defUnit, rez);
            // Morale is recalculated after damage, from each side's own dice.
            RecalculateMoral(aDice, attackUnit);
            RecalculateMoral(dDice, defUnit);
        }

        protected virtual bool ActionBeforeDice()
        {
            return true;
        }

        /// <summary>
        /// The sign of damage decides the outcome. Positive damages the defender, negative is a
        /// parry with the attacker taking the absolute value, and zero is a parry with no damage.
        /// </summary>
        protected virtual void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            if (damage > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKick,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId));
                ApplyDamage(defUnit, Math.Abs(damage));
            }
            else if (damage < 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ParryKick,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId));
                // The counter-hit is queued with the roles swapped, after the parry animation.
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKick,
                    new Pair<string, string>(defUnit.UniqId, attackUnit.UniqId));
                ApplyDamage(attackUnit, Math.Abs(damage));
            }
            else
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ParryKick,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId));
            }
        }

        /// <summary>
        /// This follows the same three-way rule as AnimateKick, but uses the ability animation
        /// types and attack type. hexToMove goes only to the first animation in each branch and is
        /// not passed to the counter-hit.
        /// </summary>
        protected virtual void AnimateKickAbility(Unit attackUnit, Unit defUnit, int damage, AttackType type, Hex hexToMove = null)
        {
            if (damage > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKickAbility,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), type, hexToMove);
                ApplyDamage(defUnit, Math.Abs(damage));
            }
            else if (damage < 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ParryAbility,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), type, hexToMove);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKickAbility,
                    new Pair<string, string>(defUnit.UniqId, attackUnit.UniqId), type);
                ApplyDamage(attackUnit, Math.Abs(damage));
            }
            else
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ParryAbility,
                    new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), type, hexToMove);
            }
        }

        /// <summary>
        /// The serialized payload shape. ActionJustDamage and ActionCautious also deserialize their
        /// data into it, and ActionJustDamage reads param1 as a damage amount.
        /// </summary>
        public class KickActionParams
        {
            public string attackerUnitUniqId;
            public string defenderUnitUniqId;
            public int param1;
            public AttackType attackType;
        }
    }
}
