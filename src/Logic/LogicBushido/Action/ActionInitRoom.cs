/*
 * Deserializes a room from the action data when the action is built. Do either starts a new game
 * scene with that room or resumes the room already present, then recalculates unit abilities.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;
using System;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionInitRoom : BushidoAction
    {
        private RoomBushido room;
        public ActionInitRoom(ActionType type, Object data) : base(type, data)
        {
            // On failure the exception is logged and room stays null. The debug log still runs.
            try{
               room = Utils.DeSerialize<RoomBushido>(_data);
            }
            catch(Exception e){
                GameState.Instance.Logger.LogException(e.ToString());
            }
            GameState.Instance.ViewUpdater.DebugLog("Room - " + room);
        }

        public override void Do()
        {
            // Only a missing room sets the new one, resets the leave counter and loads the "Game"
            // scene.
            if(GameState.Instance.CurrentRoom == null)
            {
                GameState.Instance.CurrentRoom = room;
                GameState.Instance.LeaveInfo.ResetCounter();
                GameState.Instance.ViewUpdater.LoadSceneAsync("Game");
            }else
            {
                // An existing room is unpaused, and the deserialized room is not used.
                GameState.Instance.CurrentRoom.UnPauseGame();
            }

            // Runs in both branches.
            GameState.Instance.DynamycMap.CalculateAllUnitAbilityes();

        }
	}
}
