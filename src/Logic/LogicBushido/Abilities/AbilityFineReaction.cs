/*
 * Once per turn, makes the owning unit attack whichever unit is currently in the Move state. It
 * first limits the owner's targeter to that single unit through a Listed targeter, then runs a
 * DumbKick action from owner to mover with param1 1 and attack type Abx. Nothing happens if there
 * is no moving unit or the owner is gone, and the ability never asks to be removed.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;
using Assets.Logic.LogicBushido.Target;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    class AbilityFineReaction : AbilityOnceOnTurn
    {
        public AbilityFineReaction()
        {
        }

        protected override void OnceOnTurnDo()
        {
            var unitWithState = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Move);
            var myUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            if (unitWithState == null || myUnit == null)
                return;

            // The target list carries the turn and round this ability started on, taken from the
            // once-per-turn base fields.
            var targetData = new TargetData();
            targetData.StartWorkOnTurn = _startWorkOnStep;
            targetData.StartWorkOnRound = _startWorkOnRound;
            var availableTargets = new List<string> { unitWithState.UniqId };
            targetData.AddAvailableTargets(availableTargets);

            myUnit.SetTargeter(TargeterType.Listed, targetData);

            var kickActionParams = new ActionKickUnit.KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = unitWithState.UniqId,
                param1 = 1,
                attackType = AttackType.Abx
            };

            GameController.ExecuteAction(ActionType.DumbKick, kickActionParams);
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }
    }
}
