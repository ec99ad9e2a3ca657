/*
 * Instantly hands the next turn to a random adjacent ally whose Tier exceeds _warpointLimit (3),
 * so only Tier 4 and above qualify, then starts a new round with parameter 2. The pick uses the
 * random stream keyed by the owner's OwnerId, and Next(0, count) yields an index from 0 to count −
 * 1. With no qualifying ally nothing happens.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Action;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityGiveMyTurn : AbilityInstant
    {
        private int _warpointLimit = 3;
        public AbilityGiveMyTurn()
        {
        }

        protected override void InstantDo()
        {
            var myUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            List<Unit> neighbours = GameState.Instance.DynamycMap.GetNeighboursAllies(myUnit);
            List<Unit> filteredNeighbours = new List<Unit>();
            foreach (var unit in neighbours) {
                if (unit.Tier > _warpointLimit) {
                    filteredNeighbours.Add(unit);
                }
            }
            if(filteredNeighbours.Count > 0) {
                var targetIndex = GameState.Instance.Random.GetRandom(myUnit.OwnerId).Next(0, filteredNeighbours.Count);
                var newTurnUnit = filteredNeighbours[targetIndex].UniqId;
                GameState.Instance.CurrentRoom.AddUnitToNextTurn(newTurnUnit);
                var startRoundParams = new IntParams {Param = 2};
                GameController.ExecuteAction(ActionType.StartNewRound, startRoundParams);
            }

         }
    }
}
