/*
 * Dispatches the Poison action with this ability's unit attacking `Data.TargetUnitUniqId`. The
 * lasting poison effect, if any, comes from that action.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPoison : AbilityInstant {
        public AbilityPoison() {}

        protected override void InstantDo() {
            ActionKickUnit.KickActionParams kickActionParams;
            kickActionParams = new ActionKickUnit.KickActionParams();
            kickActionParams.attackerUnitUniqId = Data.UnitUniqId;
            kickActionParams.defenderUnitUniqId = Data.TargetUnitUniqId;
            GameController.ExecuteAction(ActionType.Poison, kickActionParams);
        }
    }
}
