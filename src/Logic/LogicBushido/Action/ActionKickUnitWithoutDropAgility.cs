/*
 * A standard kick whose DropAgility override is empty, so the attacker's agility is left unchanged
 * after the kick.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionKickUnitWithoutDropAgility : ActionKickUnit
    {
        public ActionKickUnitWithoutDropAgility(ActionType type, Object data) : base(type, data) {}

        protected override void DropAgility(Unit attackerUnit) {}
    }
}
