/*
 * Runs game actions. The factory builds an action from a type and data, and the action is run
 * inside its own history entry. After it runs, the view checks follow, and in a single-player PvE
 * event the room is saved. ExecuteTopAction wraps ExecuteAction with before and after hooks, and
 * the after hook ends the battle once the room reports it finished. ActionStruct pairs an action
 * type with raw bytes.
 */
using System;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Core{

    public class ActionStruct{
        public ActionType Type;
        public byte[] Data;

        public ActionStruct(ActionType Type, byte[] Data){
            this.Type = Type;
            this.Data = Data;
        }
    }
    
    public class GameController{
        public GameController(){
        }

        public static void ExecuteAction(ActionType type, object data, ActionServiceParams sParams = null){
            var act = GameState.Instance.ActionFactory.GetAction(type, data,sParams);
            // For a new round, the single-player condition is checked before the action runs as
            // well as after it, further down.
            if (act.ActionType == ActionType.StartNewRound){
                GameState.Instance.ViewUpdater.CheckSinglePlayerCondition();
            }
            // History is opened before Do and closed after it, so everything the action records
            // lands in one history entry.
            GameState.Instance.HistoryManager.StartNewHistory(act);
            act.Do();
            GameState.Instance.HistoryManager.CloseCurrentHistory();
            // The view checks and the save run only when a room is set after the action, since an
            // action may leave no current room.
            if (GameState.Instance.CurrentRoom != null){
                GameState.Instance.ViewUpdater.CheckCanPlayCard();
                if (GameState.Instance.IsSinglePlayer){
                    GameState.Instance.ViewUpdater.CheckSinglePlayerCondition();

                    CampaignRoomSaveStruct crss = new CampaignRoomSaveStruct();
                    SinglePlayerRoom spr = GameState.Instance.CurrentRoom as SinglePlayerRoom;
                    if (spr != null && spr.CampaignHelper.CampaignType == CampaignType.PVEEvent)
                    {
                        // The room is saved under the "SinglePlayerRoom" key, with its campaign
                        // and mission ids, only when it holds at least one mission variable.
                        if (spr.GetData().MissionVariable.Count != 0) {

                            crss.CampaignId = spr.CampaignHelper.CampaignId;
                            crss.MissionId = spr.CampaignHelper.MissionId;
                            crss.Room = spr;
                            Service.Instance.DataBase.SaveField<CampaignRoomSaveStruct>("SinglePlayerRoom", crss, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The entry point for a top-level action. The after hook reads CurrentRoom, so a room must
        /// be set when it runs.
        /// </summary>
        public static void ExecuteTopAction(ActionType type, object data, ActionServiceParams sParams = null){
            BeforeExecuteAction(type, data);
            ExecuteAction(type, data, sParams);
            AfterExecuteAction(type, data);
        }

        private static void BeforeExecuteAction(ActionType type, object data){

        }

        private static void AfterExecuteAction(ActionType type, object data){
            if (GameState.Instance.CurrentRoom.BattleIsFinished()){
                GameState.Instance.CurrentRoom.FinishBattle();
            }
        }
    }
}
