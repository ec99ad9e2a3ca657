using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Common
{
    public class BushidoLoggerSimple : BushidoLogger
    {
        public static BushidoLoggerSimple I;

        protected override string PlayerDataPath
        {
            get
            {
                // Built on every read from the current room id, so GameState must already have a
                // CurrentRoom when the base class asks for the path.
                return Application.dataPath + "/GameLogs/" + GameState.Instance.CurrentRoom.GetRoomUniqId() + ".txt";
            }
        }

        protected override void InitInstanse()
        {
            I = this;
        }

        public static void Log(string name, string text)
        {
            // Without this check a call made before InitInstanse would fail on a null I; here the
            // message is simply lost.
            if (I == null) { return; }
            I.AddStringToLog(name, text);
        }

        public static void Log(string text)
        {
            if (I == null) { return; }
            // The single-argument overload files text under a fixed "Description - " label.
            I.AddStringToLog("Description - ", text);
        }

        public static void LogError(string text)
        {
            if (I == null) { return; }
            // Errors and warnings use the label constants from BushidoLogger, so they share its
            // tags.
            I.AddStringToLog(BushidoLogger.ERROR, text);
        }

        public static void LogWarning(string text)
        {
            if (I == null) { return; }
            I.AddStringToLog(BushidoLogger.WARNING, text);
        }
    }
    public class GameLogger : BushidoLogger
    {
        public static GameLogger I;

        protected override string PlayerDataPath
        {
            get
            { return Application.dataPath + "/GameLogs/" +
                GameState.Instance.CurrentRoom.GetRoomUniqId() + "Game.txt"; }
        }

        protected override void InitInstanse()
        {
            I = this;
        }

        public static void Log(string name, string text)
        {
            if (I == null) { return; }
            // Only "Dice drop" entries are echoed to the Unity console, as "name text"; all
            // entries still go to the file.
            if (name.Equals("Dice drop"))
                Debug.Log(string.Format("{0} {1}", name, text));
            I.AddStringToLog(name, text);
        }

        public static void Log(string text)
        {
            if (I == null) { return; }
            I.AddStringToLog("Description - ", text);
        }
    }
}
