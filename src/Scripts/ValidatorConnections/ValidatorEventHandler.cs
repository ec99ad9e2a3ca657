/*
 * Handles the validator's side of the socket protocol. On connection open it logs in, and on
 * ValidateBattle it replays a game log and reports a hash. The replay parses the Data field into a
 * GameLogHolder, installs a fresh game-info holder for the log's user and a validator view, and
 * runs each recorded action through GameController in order. It then sends the MD5 hash of the
 * resulting room together with the room and user ids.
 */
using Assets.Bot;
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Validator;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine;

namespace Assets.Scripts.ValidatorConnections
{
    public class ValidatorEventHandler
    {
        public static void Subscribe()
        {
            ServiceState.Instance.Socket.On("ValidateBattle", ValidateBattle);
            ServiceState.Instance.Socket.On("ConnectionOpen", ConnectionOpen);
        }
        
        private static void ConnectionOpen(SocketIOEvent obj)
        {
            ValidatorEmitController.LogInValidator();
        }

        public static void ValidateBattle(SocketIOEvent e)
        {
            Debug.Log("Validate battle");
            // Events without a Data field are ignored and get no reply.
            if (e.data.HasField("Data"))
            {
                var data = e.data.GetField("Data");
                var gameLog = Utils.FromJson<GameLogHolder>(data.ToString());
                // Each log is replayed from no room, as its user, on the validator's view (EventHandler's
                // ConnectionOpen installs the client's view).
                var gameInfo = new BotNeuronGameInfo();
                gameInfo.SetId(gameLog.UserId);
                GameState.Instance.SetGameInfoController(gameInfo);
                GameState.Instance.ViewUpdater = new ValidatorViewUpdater();
                // Actions are applied in log order, so the final room state, and its hash, depend
                // on that sequence.
                foreach (var actionSaveStruct in gameLog.ActionList)
                {
                    GameController.ExecuteAction(actionSaveStruct.Type, actionSaveStruct.DataJSON);
                }
                var hash = Utils.GetMD5Hash(GameState.Instance.CurrentRoom);
                
                var hashHolder = new JSONObject();
                hashHolder.AddField("HashResult", hash);
                hashHolder.AddField("RoomId", gameLog.RoomId);
                hashHolder.AddField("UserId", gameLog.UserId);

                ValidatorEmitController.SendValidationResult(hashHolder);
            }
        }
    }
}
