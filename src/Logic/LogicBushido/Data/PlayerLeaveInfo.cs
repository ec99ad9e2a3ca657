using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Action;
using System.Linq;


namespace Assets.Logic.LogicBushido.Data
{
    public class PlayerLeaveInfo
    {
        private const int _turnToGiveUp = 1;
        private int _turnMissed = 0;
        private bool _isEnemyLeaveGame = false;
        /// <summary>
        /// Turn numbers for which EnemyStartNewRound has already run, so repeat calls in one turn
        /// do nothing.
        /// </summary>
        private List<int> _turnUsed = new List<int>();


        /// <summary>
        /// Sets the flag before CheckEndRound, because EnemyStartNewRoundDo sends nothing while the
        /// flag is false.
        /// </summary>
        public void EnemyLeaveRoom()
        {
            _isEnemyLeaveGame = true;
            GameState.Instance.ActionSender.ClearQueue();
            CheckEndRound();
        }

        /// <summary>
        /// Acts only when the current TurnNo is already in _turnUsed, which means the turn's start
        /// passed while the opponent was still counted as present.
        /// </summary>
        private void CheckEndRound()
        {
            if (_turnUsed.Any(x => x == GameState.Instance.CurrentRoom.TurnNo))
            {
                EnemyStartNewRoundDo();
            }

        }

        public void EnemyReconnect()
        {
            _isEnemyLeaveGame = false;
        }

        public bool EnemyLeave
        {
            get
            {
                return _isEnemyLeaveGame;
            }
        }

        /// <summary>
        /// Records the TurnNo before acting, so this runs once per turn whether the opponent is
        /// present or not.
        /// </summary>
        public void EnemyStartNewRound()
        {
            if (_turnUsed.All(x => x != GameState.Instance.CurrentRoom.TurnNo))
            {
                _turnUsed.Add(GameState.Instance.CurrentRoom.TurnNo);
                EnemyStartNewRoundDo();
            }
        }

        private void EnemyStartNewRoundDo()
        {

            // With _turnToGiveUp at 1, the first missed turn sends StartNewRound and the next
            // sends Surrender for EnemyId.
            if (_isEnemyLeaveGame && _turnMissed < _turnToGiveUp)
            {
                IntParams actionData = new IntParams();
                // IntParams carries the value 5 as the StartNewRound parameter.
                actionData.Param = 5; //ход за пройгранный бой на самом деле может быть 2 или 3
                GameState.Instance.ActionSender.SendAction(ActionType.StartNewRound, actionData);
                _turnMissed++;
            }
            else if (_isEnemyLeaveGame && _turnMissed >= _turnToGiveUp)
            {
                StringParams actionData = new StringParams();
                actionData.Param = GameState.Instance.EnemyId;
                GameState.Instance.ActionSender.SendAction(ActionType.Surrender, actionData);
            }
        }

        /// <summary>
        /// Resets the missed-turn count and the turns used, for a new room; the leave flag is kept.
        /// </summary>
        public void ResetCounter()
        {
            _turnMissed = 0;
            _turnUsed.Clear();
        }
    }
}
