/*
 * Hails the owner, gives it a PureIntentBuff and rechecks its effects, then dispatches a UnitShoot
 * at the target.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPureIntent : AbilityInstant {
        public AbilityPureIntent() {}

        protected override void InstantDo() {
            var pureIntUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId, null, null, null);
            // The buff is applied and its effects rechecked before the shot, so the "norangebuff"
            // effect is already on the shooter when UnitShoot resolves.
            pureIntUnit.InitAndApplyAbility(AbilityType.PureIntentBuff).ApplyViewForAbility();
            pureIntUnit.CheckAbilityesEffects();
            var targetUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            ActionKickUnit.KickActionParams kickActionParams;
            kickActionParams = new ActionKickUnit.KickActionParams();
            kickActionParams.attackerUnitUniqId = Data.UnitUniqId;
            kickActionParams.defenderUnitUniqId = Data.TargetUnitUniqId;
            GameController.ExecuteAction(ActionType.UnitShoot, kickActionParams);

        }
    }
}
