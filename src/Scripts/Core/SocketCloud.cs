/*
 * Handles the game-room side of a Socket.IO connection: static handlers registered in Subscripte
 * react to server events, and static senders emit lobby, room, emote, report and game-action
 * messages. On connect the client sends its token to join the lobby. A non-empty room id in the
 * lobby reply rejoins that room, as a game-scene reconnect or a plain join depending on the active
 * scene. Incoming actions are deduplicated by id, checked against an MD5 hash of the local room
 * state, run through GameController and always confirmed back to the server. A hash mismatch sends
 * one ReinitAfterHash request, and IsReInit blocks further requests until an action is accepted or
 * a new room is created.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.JSONObject;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Core
{
    class SocketCloud
    {
        /// <summary>
        /// Set once the lobby join is acknowledged; nothing in this class clears it.
        /// </summary>
        public static bool ConnectedToLobby = false;
        /// <summary>
        /// True while a ReinitAfterHash request is outstanding, so repeated hash mismatches send
        /// only one request; an accepted action or AllPlayersReady clears it.
        /// </summary>
        private static bool IsReInit = false;
        /// <summary>
        /// Ids of incoming actions already handled, mapped to the params sent back in each confirm;
        /// every Subscripte call clears it.
        /// </summary>
        private static Dictionary<string, ActionServiceParams> _executedActions = new Dictionary<string, ActionServiceParams>();

        /// <summary>
        /// Sent as its integer value in the Type field of a JoinToRoom request.
        /// </summary>
        public enum JoinType
        {
            JOIN,
            RECONNECT,
            RECONNECT_FROM_GAME
        }

        /// <summary>
        /// Binds each server event name to its handler on the SocketCloud socket and resets the
        /// seen-action record, so ids from an earlier session are not treated as duplicates.
        /// </summary>
        public static void Subscripte()
        {
            ServiceState.Instance.SocketCloud.On("ConnectedToSocketCloud", ConnectedToSocketCloud);
            ServiceState.Instance.SocketCloud.On("JoinedToLobby", JoinedToLobby);
            ServiceState.Instance.SocketCloud.On("ExecuteAction", ExecuteAction);
            ServiceState.Instance.SocketCloud.On("AllPlayersReady", AllPlayersReady);
            ServiceState.Instance.SocketCloud.On("ConfirmReceiveAction", ConfirmReceiveAction);
            ServiceState.Instance.SocketCloud.On("RandomSeed", GetRandomSeed);
            ServiceState.Instance.SocketCloud.On("DoReconnect", DoReconnect);
            ServiceState.Instance.SocketCloud.On("PlayerLeaveRoom", PlayerLeaveRoom);
            ServiceState.Instance.SocketCloud.On("AllPlayersInRoom", AllPlayersInRoom);
            ServiceState.Instance.SocketCloud.On("ReconnectedFromGame", ReconnectedFromGame);
            ServiceState.Instance.SocketCloud.On("Emote", OnEmote);
            ServiceState.Instance.SocketCloud.On("ping", Pong);
            _executedActions.Clear();
        }

        private static void Pong(SocketIOEvent obj)
        {
            // Replies to each server ping event with pong.
            ServiceState.Instance.SocketCloud.Emit("pong");
        }

        public static void ConnectedToSocketCloud(SocketIOEvent e)
        {
            Debug.Log("Connected to SocketCloud!");
            // Feeds SocketConnection.ConnectionWithServerOpen, which stops the retry timer once
            // the meta socket is up as well.
            SocketConnection.Instance.SocketCloudConnected = true;
            JoinToLobby();
        }
        public static void PlayerLeaveRoom(SocketIOEvent e)
        {
            GameState.Instance.LeaveInfo.EnemyLeaveRoom();
        }
        public static void JoinedToLobby(SocketIOEvent e)
        {
            Debug.Log("Connected to lobby!");
            ConnectedToLobby = true;
            // The reply carries a room id; an empty string means there is no room to rejoin.
            string tocken = e.data.GetData<string>();

            if (tocken != string.Empty)
            {
                const string reconnectScene = "Game";
                // Inside the Game scene the client rejoins as RECONNECT_FROM_GAME; in any other
                // scene it uses JoinToRoom with the default RECONNECT type.
                if (SceneManager.GetActiveScene().name == reconnectScene)
                    ReconnectFromGame(tocken);
                else
                    JoinToRoom(tocken);
            }
        }

        public static void JoinToLobby()
        {
            // With an empty token no lobby request is sent.
            if (GameState.Instance.Token.EmptyString())
                return;
            ServiceState.Instance.SocketCloud.SendAction("JoinToLobby", new JSONObject(GameState.Instance.Token.ToJson()));
        }

        public static void Ready()
        {
            ServiceState.Instance.SocketCloud.Emit("Ready");
        }

        public static void CheckOpponentOnline()
        {
            // Asks the server whether the other player in the current room is online; does nothing
            // outside a room.
            if(GameState.Instance.CurrentRoom != null)
            {
                string opId = GameState.Instance.CurrentRoom.GetAnotherUserId(GameState.Instance.MyId);
                ServiceState.Instance.SocketCloud.SendAction("CheckOnline", new JSONObject(opId.ToJson()));
            }
        }

        public static void JoinToRoom(string roomId, JoinType type = JoinType.RECONNECT)
        {
            // Game.I.Me is cleared on disconnect, so a join is skipped until login has restored
            // the local player.
            if (Game.I == null || Game.I.Me == null)
                return;
            
            var data = new JSONObject();
            data.AddField("roomId", roomId);
            data.AddField("Type", (int)type);

            // Routes later outgoing actions through the socket sender and installs a fresh
            // ClientGameInfo before the request goes out; ReconnectFromGame keeps the existing
            // ones.
            GameState.Instance.ActionSender = SocketActionSender.I;

            GameState.Instance.SetGameInfoController(new ClientGameInfo());

            // On a random coin flip the request goes out at once or after a wait of 2 passed to
            // Waiter.
            if (Helper.GetRandomBool())
                ServiceState.Instance.SocketCloud.SendAction("JoinToRoom", data);
            else Waiter.Instance.Wait(2, () => ServiceState.Instance.SocketCloud.SendAction("JoinToRoom", data));
        }

        public static void ReconnectFromGame(string roomId)
        {
            if (Game.I == null || Game.I.Me == null)
                return;

            var data = new JSONObject();
            data.AddField("roomId", roomId);
            data.AddField("Type", (int)JoinType.RECONNECT_FROM_GAME);

            // Unlike JoinToRoom, this sends at once, with no random wait.
            ServiceState.Instance.SocketCloud.SendAction("JoinToRoom", data);
        }


        public static void DoReconnect(SocketIOEvent e)
        {
            Debug.Log("DoReconnect");
            // Drops queued outgoing actions, marks the opponent as back and resends InitRoom
            // carrying the current room.
            GameState.Instance.ActionSender.ClearQueue();
            GameState.Instance.LeaveInfo.EnemyReconnect();
            SocketActionSender.I.SendAction(ActionType.InitRoom, GameState.Instance.CurrentRoom, string.Empty);
        }

        public static void SendConfirm(ActionServiceParams SParams)
        {
            // Echoes the params of a received action back to the server as its acknowledgement.
            ServiceState.Instance.SocketCloud.SendAction("ConfirmReceiveAction", new JSONObject(SParams.ToJson()));
        }

        public static void LeaveRoom()
        {
            ServiceState.Instance.SocketCloud.Emit("LeaveRoom");
        }

        public static void Emote(Emotion.EmotionType emotionType, int emotionDialogIndex, string unitId)
        {
            var getterEmotion = new GetterEmotion { UnitId = unitId, EmotionType = emotionType, EmotionDialogIndex = emotionDialogIndex };
            ServiceState.Instance.SocketCloud.SendAction("Emote", new JSONObject(getterEmotion.ToJson()));
        }

        public static void OnEmote(SocketIOEvent e)
        {
            // Opponent emotes are ignored outside a room, without an EmotionsController, or when
            // DisableEmotionOpponent is set.
            if (GameState.Instance.CurrentRoom == null || EmotionsController.Instance == null || EmotionsController.Instance.DisableEmotionOpponent)
                return;

            var emotionGetter = e.data.GetData<GetterEmotion>();

            if (emotionGetter == null)
                return;


            // Takes the first configured emotion of the received type; an unknown type is dropped
            // silently.
            var emotion = Game.I.Config.Emotions.FirstOrDefault(x => x.Type == emotionGetter.EmotionType);

            if (emotion != null)
                EmotionsController.Instance.Emote(emotionGetter.UnitId, emotion, emotionGetter.EmotionDialogIndex);
        }

        public static void SendAction(ActionSaveStruct action)
        {
            JSONObject data = new JSONObject(action.ToJson());
            ServiceState.Instance.SocketCloud.SendAction("SendAction", data);
        }

        public static void ReportGame()
        {
            // Sends the current room's unique id; outside a room nothing is reported.
            if(GameState.Instance.CurrentRoom == null)
                return;

            JSONObject data = new JSONObject(GameState.Instance.CurrentRoom.GetRoomUniqId().ToJson());
            ServiceState.Instance.SocketCloud.SendAction("ReportGame", data);
        }

        public static void AllPlayersReady(SocketIOEvent e)
        {
            Debug.Log("Create room event!");
            var ans = e.data.GetData<CreateRoomData>();
            if (ans == null)
            {
                return;
            }
            // Stores the room data and clears IsReInit, so a new room starts with no reinit
            // outstanding, before the CreateRoom action runs.
            GameState.Instance.RoomData = ans;
            IsReInit = false;
            GameController.ExecuteAction(ActionType.CreateRoom, ans);
        }
        
        public static void ExecuteAction(SocketIOEvent e)
        {
            var ansData = e.data.GetData<ActionSaveStruct>();

            // A repeated Id skips execution but still reaches SendConfirm, so a server resend
            // after a lost confirm is acknowledged without running the action twice.
            if (!_executedActions.ContainsKey(ansData.SParams.Id))
            {
                if (GameState.Instance.CurrentRoom != null)
                {
                    // The local room hash is written into the params that get confirmed, so the
                    // confirm carries both the sender's and the receiver's hash.
                    ansData.SParams.RoomHashReciever = GameState.Instance.CurrentRoom.GetMD5Hash();

                    // Accepts the action when both hashes match; ReinitAfterHash, ReRollCard and
                    // IWantSurrender run even on a mismatch, so a reinit request itself is still
                    // applied.
                    if (ansData.SParams.RoomHashReciever.Equals(ansData.SParams.RoomHashSender) ||
                            ansData.Type == ActionType.ReinitAfterHash || ansData.Type == ActionType.ReRollCard || ansData.Type == ActionType.IWantSurrender)
                    {
                        // In view mode each executed action type is also logged to the replay
                        // saver.
                        if (GameState.Instance.IsView)
                        {
                            Service.Instance.ReplaySaver.Log(ansData.Type);
                        }
                        GameController.ExecuteTopAction(ansData.Type, ansData.DataJSON, ansData.SParams);
                        IsReInit = false;
                    }
                    else
                    {
                        GameState.Instance.Logger.LogException("Try to execute invalid hash");
                        // Only the first mismatch since the last accepted action sends a reinit
                        // request; later ones are only logged.
                        if (!IsReInit)
                        {
                            // If the opponent was marked as gone, it is marked back and the
                            // outgoing queue is dropped before the reinit goes out.
                            if (GameState.Instance.LeaveInfo.EnemyLeave)
                            {
                                GameState.Instance.LeaveInfo.EnemyReconnect();
                                GameState.Instance.ActionSender.ClearQueue();
                            }
                                
                            GameState.Instance.Logger.LogException(string.Format("Hash equael broken, roomId - {0}", GameState.Instance.CurrentRoom.GetRoomUniqId()));
                            ReinitParams reinitParams = new ReinitParams
                            {
                                UserId = GameState.Instance.MyId,
                                Room = GameState.Instance.CurrentRoom,
                                Random = new BushidoRandom().Next(900000)
                            };
                            // Sent through the current ActionSender with this client's id, the
                            // whole room and a BushidoRandom.Next(900000) value.
                            GameState.Instance.ActionSender.SendAction(ActionType.ReinitAfterHash, reinitParams);
                            IsReInit = true;
                        }
                        
                    }
                }
                else
                {
                    // With no room yet, actions run through ExecuteAction with no hash check.
                    GameController.ExecuteAction(ansData.Type, ansData.DataJSON, ansData.SParams);
                }
                
                // Rejected actions are recorded too, so a resend with the same Id is only
                // confirmed, not checked again.
                _executedActions.Add(ansData.SParams.Id, ansData.SParams);
            }
            // The stored first copy of the params is confirmed, so a duplicate echoes the hash
            // computed when the action first arrived.
            SendConfirm(_executedActions[ansData.SParams.Id]);
        }

        public static void ConfirmReceiveAction(SocketIOEvent e)
        {
            var ansData = e.data.GetData<ActionServiceParams>();
            if (ansData == null)
            {
                return;
            }
            // Hands the acknowledged params to SocketActionSender; a null payload is ignored.
            SocketActionSender.I.ConfirmReceiveAction(ansData);
        }

        static void GetRandomSeed(SocketIOEvent e)
        {
            Debug.Log("Getting random seed");
            // A seed from the server also marks the opponent as reconnected before SeedRandom
            // runs, and RandomSeenReceived then acknowledges the seed.
            GameState.Instance.LeaveInfo.EnemyReconnect();
            var dataGetter = e.data.GetData<GetterRandomSeedData>();
            ActionSaveStruct saveStruct = new ActionSaveStruct(ActionType.SeedRandom, dataGetter.RandomSeed, null);
            GameController.ExecuteAction(ActionType.SeedRandom, dataGetter.RandomSeed);
            ServiceState.Instance.SocketCloud.Emit("RandomSeenReceived");
        }

        static void AllPlayersInRoom(SocketIOEvent e)
        {
            if (GameState.Instance.CurrentRoom == null)
                return;
            
            // Hides the loader, marks the room ready and sends a new round only at turn 1 or
            // earlier; with TurnNo 5, for example, no round is sent.
            LoaderController.I.SuperHide();
            GameState.Instance.CurrentRoom.AllReady = true;
            if (GameState.Instance.CurrentRoom.TurnNo <= 1)
                GameState.Instance.CurrentRoom.SendStartNewRound();
        }
        public static void SendReport(object reportData)
        {
            var jsonData = new JSONObject(reportData.ToJson());
            // Serializes any report object to JSON and sends it under the Report event.
            ServiceState.Instance.SocketCloud.SendAction("Report", jsonData);
        }
        static void ReconnectedFromGame(SocketIOEvent e)
        {
            Debug.LogError("Reconnected from game");
            if (GameState.Instance.CurrentRoom != null)
            {
                // After a rejoin from the Game scene this client sends IWasReconnected with its own id.
                GameState.Instance.ActionSender.SendAction(ActionType.IWasReconnected, new StringParams() { Param = GameState.Instance.MyId });
            }
        }
    }
}
