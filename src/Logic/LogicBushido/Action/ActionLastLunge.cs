/*
 * Replaces the base kick resolution, so no dice are compared here. The fixed value in _param1 is
 * logged and passed to AnimateKick as the damage, but only when the defender is still alive.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionLastLunge : ActionKickUnit
    {
        public ActionLastLunge(ActionType type, object data) : base(type, data) { }

        protected override void KickUnit(Unit attackUnit, Unit defUnit)
        {
            GameState.Instance.Logger.Log("ActionLastLunge Do", _param1.ToString());

            if (defUnit.IsLive)
                AnimateKick(attackUnit, defUnit, _param1);
        }
    }
}
