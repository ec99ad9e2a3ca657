/*
 * Sends validation log lines to one static BushidoLogger instance, which writes them to a per-room
 * file ending in V.txt under the application's data folder.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI.Loader;
using UnityEngine;

namespace Assets.Scripts.Core
{
    public class ValidatorLogger : BushidoLogger {

        public static ValidatorLogger I;

        protected override string PlayerDataPath {
            get
            {
                // Reading this needs a current room, since the file name uses its unique id.
                return Application.dataPath + "/GameLogs/" + GameState.Instance.CurrentRoom.GetRoomUniqId() + "V.txt";
            }
        }

        protected override void InitInstanse()
        {
            // Until this runs, both static Log calls are dropped.
            I = this;
        }

        public static void Log(string name, string text)
        {
            if (I == null)
                return;

            I.AddStringToLog(name, text);
        }

        public static void Log(string text)
        {
            if (I == null)
                return;

            I.AddStringToLog(text);
        }
    }
}
