/*
 * A standard kick in which the defender always rolls zero dice, so it contributes no points
 * against the attacker's roll.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionKickWithoutRetailation : ActionKickUnit
    {
        public ActionKickWithoutRetailation(ActionType type, object data) : base(type, data)
        {
        }

        protected override Dice GetDefenderUnitDice(Unit unit)
        {
            return new Dice(0, unit);
        }
    }
}
