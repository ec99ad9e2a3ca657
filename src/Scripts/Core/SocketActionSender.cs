/*
 * Delivers game actions to the cloud socket one at a time, resending each one every two seconds
 * until ConfirmReceiveAction reports its id, while each action is executed locally at once. Start
 * must run before SendAction because it creates the queue. Update takes the next action only when
 * none is awaiting confirmation.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Tools;
using UnityEngine;

namespace Assets.Scripts.Core
{
    public class SocketActionSender : MonoBehaviour, IActionSender
    {
        public static SocketActionSender I;

        private Queue<ActionSaveStruct> _actionsToSend;
        private ActionSaveStruct _currentAction = null;

        /// <summary>
        /// The action runs locally right away; delivery to the server happens later through the
        /// queue, with a hash of the current room attached for the receiver.
        /// </summary>
        public void SendAction(ActionType type, object data, string ownerId = "")
        {

            if (GameState.Instance.IsView)
            {
                Service.Instance.ReplaySaver.Log(type);
            }

            // создаем параметры сервиса
            var serviceParams = new ActionServiceParams
            {
                RoomHashSender = Utils.GetMD5Hash(GameState.Instance.CurrentRoom)
            };
            var saveAction = new ActionSaveStruct(type, data, serviceParams);
            string actionJson = saveAction.ToJson();

            _actionsToSend.Enqueue(saveAction);

            GameController.ExecuteTopAction(type, data.ToJson(), serviceParams);
        }

        void Start()
        {
            I = this;
            DontDestroyOnLoad(gameObject);
            GameState.Instance.ActionSender = this;
            _actionsToSend = new Queue<ActionSaveStruct>();
            _currentAction = null;
        }

        void SendActions()
        {
            // Stopping first ensures that only one resend loop runs at a time.
            StopAllCoroutines();
            StartCoroutine(SendActionsCorotine());
        }

        IEnumerator SendActionsCorotine()
        {
            // When the enemy has left, resending stops but the action stays current, so Update
            // sends nothing more until it is confirmed or ClearQueue runs.
            if (_currentAction == null || GameState.Instance.LeaveInfo.EnemyLeave)
            {
                yield break;
            }

            SocketCloud.SendAction(_currentAction);
            yield return new WaitForSeconds(2);
            SendActions();
        }

        public void ConfirmReceiveAction(ActionServiceParams serviceParams)
        {
            // A confirmation carrying any other id is ignored and resending continues.
            if (_currentAction != null && _currentAction.SParams.Id == serviceParams.Id)
            {
                StopAllCoroutines();  
                _currentAction = null;
            }
        }

        void Update()
        {
            if (_currentAction == null && _actionsToSend.Count > 0)
            {
                _currentAction = _actionsToSend.Dequeue();
                SendActions();
            }
        }

        /// <summary>
        /// Also drops the unconfirmed action; a resend coroutine that is already waiting ends on
        /// its next pass because the current action is null.
        /// </summary>
        public void ClearQueue()
        {
            _actionsToSend.Clear();
            _currentAction = null;
        }

        public void ReportBattle(object data)
        {
            SocketCloud.SendReport(data);
        }
    }
}
