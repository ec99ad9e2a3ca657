/*
 * Abstract logger that buffers lines in memory and appends them to a file given by each subclass's
 * PlayerDataPath. Lines are queued by AddStringToLog. Save writes the buffer on every new round
 * start and when the component is disabled, then clears it. Save writes only while the current
 * room has a non-empty id. On the first save for a new room it makes sure the GameLogs directory
 * and the file exist.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Core
{
    public abstract class BushidoLogger : MonoBehaviour
    {
        #region Constants

        public const string DEBUG = "DEBUG ";
        public const string ERROR = "ERROR ";
        public const string WARNING = "WARNING ";

        #endregion

        private static BushidoLogger I;
        private int counter;
        private string line;
        protected abstract string PlayerDataPath { get; }
        private List<string> saveList = new List<string>();
        protected abstract void InitInstanse();

        protected BushidoLogger()
        {
        }

        /// <summary>
        /// The subclass hook runs first, then the buffer is reset and Save is hooked to new rounds.
        /// </summary>
        private void Awake()
        {
            InitInstanse();
            saveList = new List<string>();
            GameEventHolder.Instance.OnNewRoundStart += Save;
        }

        private void Init()
        {
            I = this;
            saveList = new List<string>();
            GameEventHolder.Instance.OnNewRoundStart += Save;
        }

        /// <summary>
        /// Empty at first, so the first room with an id always goes through directory and file
        /// setup.
        /// </summary>
        private string _currentLoggedRoomId = string.Empty;

        /// <summary>
        /// Инициализация нового логгера для каждого нового боя.
        /// </summary>
        private bool InitNewRoomLogger()
        {
            if (GameState.Instance.CurrentRoom == null) 
                return false;

            if (string.IsNullOrEmpty(GameState.Instance.CurrentRoom.GetRoomUniqId())) 
                return false;

            // The same room as last time needs no setup.
            if (_currentLoggedRoomId.Equals(GameState.Instance.CurrentRoom.GetRoomUniqId()))
                return true;

            _currentLoggedRoomId = GameState.Instance.CurrentRoom.GetRoomUniqId();

            // Does nothing if the directory already exists.
            Directory.CreateDirectory(Application.dataPath + "\\GameLogs");

            // The file is created empty once; later writes only append.
            if (!File.Exists(PlayerDataPath)) // Создаем файл
            {
                using (var fs = File.Create(PlayerDataPath))
                {
                    Debug.Log("File Creating");
                    fs.Close();
                }
            }

            return true;
        }

        public void Save()
        {
            // Without a room id the buffer is kept, and lines pile up until a later Save succeeds.
            if (!InitNewRoomLogger()) 
                return;

            // The true argument opens in append mode, so earlier rounds stay in the file.
            using (StreamWriter sw = new StreamWriter(PlayerDataPath, true))
            {
                foreach (var s in saveList)
                {
                    sw.WriteLine(s);
                }
                sw.Close();
            }
            saveList.Clear();
        }

        private void OnDisable()
        {
            Save();
        }

        public virtual void AddStringToLog(string level, string text)
        {
            // The level constants already end in a space, so ERROR with "x" becomes "ERROR  x"
            // with two spaces.
            saveList.Add(string.Format("{0} {1}", level, text));
        }

        public virtual void AddStringToLog(string text)
        {
            saveList.Add(text);
        }
    }
}
