/*
 * Builds kick parameters from this ability's unit as attacker and `Data.TargetUnitUniqId` as
 * defender, then dispatches the PiercingVortex action.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPiercingVortex : AbilityInstant {
        public AbilityPiercingVortex() {}

        protected override void InstantDo() {
            ActionKickUnit.KickActionParams kickActionParams;
            kickActionParams = new ActionKickUnit.KickActionParams();
            kickActionParams.attackerUnitUniqId = Data.UnitUniqId;
            kickActionParams.defenderUnitUniqId = Data.TargetUnitUniqId;
            GameController.ExecuteAction(ActionType.PiercingVortex, kickActionParams);
        }
    }
}
