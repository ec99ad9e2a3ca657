/*
 * Checks the ability owner's last used order card. The check needs both a last and a previous
 * order, needs it to be the owner's turn, and holds only when that last order is no longer in the
 * owner's hand.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Logic.LogicBushido.Conditions{
    class ConditionUsedOrder:Condition {
        public ConditionUsedOrder(AbilityData data) : base(data){
        }

        public override bool IsComplete(){
            Data.Cards.Card order = GameState.Instance.CurrentRoom.GetLastUsedOrder(_data.UserId);

            var prevOrder = GameState.Instance.CurrentRoom.GetPrevUsedOrder(_data.UserId);
            if (order==null || prevOrder == null){
                return false; // no orders
            }

            if (GameState.Instance.CurrentRoom.IsPlayerTurn(_data.UserId)==false){
                return false;
            }

            // A SuccessfulSolution order fails unless the order before it was also a
            // SuccessfulSolution. Both ability types come from the static card config, looked up
            // by StaticId.
            if (Game.I.Config.Cards[order.StaticId].AbilityType == AbilityType.SuccessfulSolution && Game.I.Config.Cards[prevOrder.StaticId].AbilityType != AbilityType.SuccessfulSolution){
                return false;
            }

            //use can used one order pro round
            return GameState.Instance.CurrentRoom.GetUserHand(_data.UserId).All(x => x.UniqId != order.UniqId);
        }
    }
}
