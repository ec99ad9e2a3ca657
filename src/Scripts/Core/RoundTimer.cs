/*
 * Counts down a time limit for each turn in FixedUpdate and, when it runs out, either asks the
 * room to start a new round (own turn) or tells the leave tracker that the enemy's round has
 * started. The countdown resets whenever the room's turn number changes, and an owner recorded as
 * having timed out gets only 10 seconds on a later turn. Once the time is at or below zero and the
 * enemy has not left, one opponent-online check is sent per StartFrom call.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using UnityEngine;

namespace Assets.Scripts.Core
{
    public class RoundTimer : MonoBehaviour 
    {

        public static RoundTimer I { get; private set; }

        private bool _isStarted;
        private bool _checkOnlineRequestSended;
        /// <summary>
        /// Starts far above zero so the online check in FixedUpdate cannot fire before the first
        /// StartFrom.
        /// </summary>
        private float _time = int.MaxValue;
        private int _turnNow;
        /// <summary>
        /// Maps a unit owner id to the turn number in which that owner's time ran out.
        /// </summary>
        private Dictionary<string, int> _skipedTurn = new Dictionary<string, int>();

        void Awake()
        {
            I = this;
        }

        public void StartFrom(float time)
        {
            // The time is reset only if the turn number differs from the last one seen, so calling
            // StartFrom again within the same turn resumes the running countdown.
            SetNewTime();
            _isStarted = true;
            _checkOnlineRequestSended = false;
        }

        private void SetNewTime()
        {
            if (_turnNow != GameState.Instance.CurrentRoom.TurnNo)
            {
                _turnNow = GameState.Instance.CurrentRoom.TurnNo;
                var unit = GameState.Instance.CurrentRoom.GetSelectedUnit;
                // An entry is used up only on a later turn: if owner "a" timed out on turn 3, turn
                // 4 with a selected unit owned by "a" removes the entry and gives 10 seconds.
                if (unit != null && _skipedTurn.ContainsKey(unit.OwnerId) && _skipedTurn[unit.OwnerId] != _turnNow)
                {
                    _skipedTurn.Remove(unit.OwnerId);
                    _time = 10; //after skip turn you have 10 sec to step
                }
                else
                {
                    _time = GameState.Instance.CurrentRoom.GetRoundTimeOut();
                }
            }
        }
       

        void FixedUpdate()
        {
            if (_isStarted)
            {
                // Checked on every tick so that a turn change arriving from the server resets the
                // countdown without another StartFrom.
                SetNewTime();
                _time -= Time.deltaTime;

                if (_time <= 0)
                {
                    //Time out!
                    _isStarted = false;
                    // A timeout is recorded only on the local player's turn or after the enemy has
                    // left.
                    if (GameState.Instance.CurrentRoom != null && GameState.Instance.CurrentRoom.GetSelectedUnit != null )
                    {
                        if (GameState.Instance.CurrentRoom.IsMyTurn() || GameState.Instance.LeaveInfo.EnemyLeave)
                        {
                            if (_skipedTurn.ContainsKey(GameState.Instance.CurrentRoom.GetSelectedUnit.OwnerId))
                            {
                                _skipedTurn[GameState.Instance.CurrentRoom.GetSelectedUnit.OwnerId] = GameState.Instance.CurrentRoom.TurnNo;
                                Debug.LogError("Skipped turn contain key");
                            }
                            else
                            {
                                _skipedTurn.Add(GameState.Instance.CurrentRoom.GetSelectedUnit.OwnerId, GameState.Instance.CurrentRoom.TurnNo);
                            }
                        }
                    }

                    if (GameState.Instance.CurrentRoom.IsMyTurn())
                    {
                        GameState.Instance.CurrentRoom.SendStartNewRound();  
                    }
                    else
                    {
                        GameState.Instance.LeaveInfo.EnemyStartNewRound();
                    }
                   
                }
            }

            // Runs even while stopped or paused; the flag limits it to one request until the next
            // StartFrom.
            if(_time <= 0 && !GameState.Instance.LeaveInfo.EnemyLeave && !_checkOnlineRequestSended)
            {
                _checkOnlineRequestSended = true;
                SocketCloud.CheckOpponentOnline();
            }
        }

        public float getCurrentTime()
        {
            return _time;
        }

        /// <summary>
        /// Keeps the remaining time, so StartFrom within the same turn continues from it.
        /// </summary>
        public void Pause()
        {
            _isStarted = false;
        }
    }

   

    internal class UserTimerSkipTurnInfo
    {
        public string UserId;
        public int SkipedTurn;
    }
}
