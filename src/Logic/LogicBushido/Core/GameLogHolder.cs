/*
 * Records the actions logged in a room for one user. Each ActionSaveStruct stores an action type,
 * its data serialized to JSON through Utils.ToJson, and the service parameters passed with the
 * action.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Core{
    public class GameLogHolder{
        public string RoomId;
        public string UserId;

        public List<ActionSaveStruct> ActionList;

        public GameLogHolder(){
            ActionList = new List<ActionSaveStruct>();
        }
    }

    public class ActionSaveStruct{
        public ActionType Type;
        public string DataJSON;
        public ActionServiceParams SParams;

        public ActionSaveStruct(ActionType Type, Object Data, ActionServiceParams SParams){
            // Only the JSON text of the data is kept, not the data object itself.
            DataJSON = Utils.ToJson(Data);
            this.SParams = SParams;
            this.Type = Type;
        }

        /// <summary>
        /// The parameterless constructor gives SParams a new instance, so a struct built this way
        /// starts with non-null parameters.
        /// </summary>
        public ActionSaveStruct(){
            SParams = new ActionServiceParams();
        }
    }
}
