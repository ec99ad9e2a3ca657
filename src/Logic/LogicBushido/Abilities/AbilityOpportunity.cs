/*
 * Once per turn, makes this ability's unit strike the unit currently in the Move state. It limits
 * the unit's targeting to that mover, shows an opportunity notification and dispatches a DumbKick.
 * The ability is never removed.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Target;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityOpportunity : AbilityOnceOnTurn {
        public AbilityOpportunity() {}

        public override bool IsNeedToDelete() {
            return false;
        }

        protected override void OnceOnTurnDo() {
            Unit unitWithState = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Move);
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            // If nothing is moving, or the owner unit is gone, this turn passes with no strike.
            // `OnceOnTurnDo` is not called again until the turn number changes.
            if (unitWithState == null || unitByUniqId == null) {
                return;
            }

            // The target data carries this ability's recorded start turn and round, which the base
            // class sets before calling here.
            TargetData targetData = new TargetData();
            targetData.StartWorkOnTurn = _startWorkOnStep;
            targetData.StartWorkOnRound = _startWorkOnRound;
            List<string> availableTargets = new List<string>();
            // The list holds exactly one entry, so the Listed targeter offers only the moving
            // unit.
            availableTargets.Add(unitWithState.UniqId);
            targetData.AddAvailableTargets(availableTargets);
            unitByUniqId.SetTargeter(TargeterType.Listed, targetData);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ShowNotification, unitByUniqId.UniqId, UnitNotificationType.Oppotunity, null, null);
            ActionKickUnit.KickActionParams kickActionParams;
            kickActionParams = new ActionKickUnit.KickActionParams();
            kickActionParams.attackerUnitUniqId = Data.UnitUniqId;
            kickActionParams.defenderUnitUniqId = unitWithState.UniqId;
            // The action receives 1 as `param1`. How that value is used is decided by the DumbKick
            // action.
            kickActionParams.param1 = 1;
            GameController.ExecuteAction(ActionType.DumbKick, kickActionParams);
        }
    }
}
