/*
 * A kick whose strength comes from the action parameters rather than the unit. The attacker's dice
 * count is _param1 and the defender rolls none. The animation uses the requested attack type
 * unless it is AttackType.No, and the attacker's agility is never dropped.
 */
using System;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionDumbKick : ActionKickUnit
    {
        public ActionDumbKick(ActionType type, object data) : base(type, data) {}

        protected override void AnimateKick(Data.Units.Unit attackUnit, Data.Units.Unit defUnit, int damage)
        {
            // AttackType.No selects the plain kick animation. Any other type is shown as an
            // ability kick.
            if (_attackType != AttackType.No)
            {
                AnimateKickAbility(attackUnit, defUnit, damage, _attackType);
            }
            else
            {
                base.AnimateKick(attackUnit, defUnit, damage);
            }
        }

        protected override Dice GetAttackUnitDice(Data.Units.Unit unit)
        {
            // The dice count is taken directly from the parameters, for example 3 when _param1 is
            // 3.
            return new Dice(_param1, unit);
        }

        protected override Dice GetDefenderUnitDice(Data.Units.Unit unit)
        {
            return new Dice(0, unit);
        }

        /// <summary>
        /// Left empty, so this kick never drops the attacker's agility.
        /// </summary>
        protected override void DropAgility(Data.Units.Unit attackerUnit)
        {
            
        }
    }
}
