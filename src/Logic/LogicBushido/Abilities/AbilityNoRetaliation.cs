/*
 * Plays a Hail animation on the owner, then dispatches a KickWithoutRetaliation action from the
 * owner unit against `Data.TargetUnitUniqId`.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityNoRetaliation : AbilityInstant {
        public AbilityNoRetaliation() {}

        protected override void InstantDo() {
            // The animation is queued before the action, so it comes ahead of whatever the kick
            // action queues.
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId, null, null, null);
            ActionKickUnit.KickActionParams kickActionParams;
            kickActionParams = new ActionKickUnit.KickActionParams();
            kickActionParams.attackerUnitUniqId = Data.UnitUniqId;
            kickActionParams.defenderUnitUniqId = Data.TargetUnitUniqId;
            GameController.ExecuteAction(ActionType.KickWithoutRetaliation, kickActionParams);
        }
    }
}
