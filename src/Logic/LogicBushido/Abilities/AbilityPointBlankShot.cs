/*
 * Adds the "sdb" effect to the attacker and then dispatches a PointBlankShot action at the target.
 * It is removed once `TurnNo` passes `_currentStep`.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPointBlankShot : Ability {
        public AbilityPointBlankShot() {}

        public override void Do() {
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The effect is added before the action runs, so it is already on the unit when the
            // shot is resolved.
            unitByUniqId.AddEffect(Id, "sdb");
            ActionKickUnit.KickActionParams kickActionParams;
            kickActionParams = new ActionKickUnit.KickActionParams();
            kickActionParams.attackerUnitUniqId = Data.UnitUniqId;
            kickActionParams.defenderUnitUniqId = Data.TargetUnitUniqId;
            // Each Do both re-adds the effect and fires another shot. The caller decides how often
            // Do runs.
            GameController.ExecuteAction(ActionType.PointBlankShot, kickActionParams);
        }

        public override bool IsNeedToDelete() {
            return GameState.Instance.CurrentRoom.TurnNo > _currentStep;
        }
    }
}
