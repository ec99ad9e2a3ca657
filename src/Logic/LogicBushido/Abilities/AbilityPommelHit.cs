/*
 * Dispatches a PommelHit from this ability's unit at the target. If the target is still alive
 * afterwards, it attaches a PommelHitDebuf and shows it.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPommelHit : AbilityInstant {
        public AbilityPommelHit() {}

        protected override void InstantDo() {
            ActionKickUnit.KickActionParams kickActionParams;
            kickActionParams = new ActionKickUnit.KickActionParams();
            kickActionParams.attackerUnitUniqId = Data.UnitUniqId;
            kickActionParams.defenderUnitUniqId = Data.TargetUnitUniqId;
            GameController.ExecuteAction(ActionType.PommelHit, kickActionParams);
            // The target is looked up after the action, so its alive state reflects the hit's
            // result.
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            if (unitByUniqId.IsLive) {
                unitByUniqId.InitAndApplyAbility(AbilityType.PommelHitDebuf).ApplyViewForAbility();
            }
        }
    }
}
