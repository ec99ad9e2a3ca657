/*
 * Lazily created singleton that stores the static game data as a one-line JSON file with a ".data"
 * extension, in the same SavedData folder that FileDataBase uses. The StaticData property reads or
 * writes that file on every access and keeps no copy in memory.
 */
using System.IO;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GetterData;

namespace Assets.Scripts.Data
{
    public class SavedData
    {
        private static SavedData _instance;
        public static SavedData Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SavedData();
                // The folder check runs on every Instance access, not only on creation, so the
                // folder is recreated if it is deleted while the game runs.
                if (!Directory.Exists(PathToSave))
                    Directory.CreateDirectory(PathToSave);
                return _instance;
            }
        }


        public GetterStaticData StaticData
        {
            // Returns default (null) when the file is missing, empty or fails to parse, so callers
            // must handle a null result.
            get { return GetFromFile<GetterStaticData>(SavedDataType.StaticData); }

            set
            {
                SaveInFile<GetterStaticData>(SavedDataType.StaticData, value);
            }
        }

        public static class SavedDataType
        {
            public const string StaticData = "StaticData";
        }
        
        public static string PathToSave
        {
            get { return UnityEngine.Application.persistentDataPath + "/SavedData/"; }
        }

        public string GetFilePath(string fileName)
        {
            return PathToSave + fileName + ".data";
        }
    

        public void SaveInFile<T>(string fileName, T t)
        {
            // CreateText replaces any existing file, so each set fully overwrites the stored data.
            StreamWriter r = File.CreateText(GetFilePath(fileName));
            string item = Utils.ToJson(t);
            r.WriteLine(item);
            r.Close();
        }

        public T GetFromFile<T>(string fileName)
        {
            try
            {
                if (File.Exists(GetFilePath(fileName)))
                {
                    StreamReader r = File.OpenText(GetFilePath(fileName));
                    string itemData = r.ReadLine();
                    r.Close();
                    if (itemData == null) { return default(T); }
                    return Utils.DeSerialize<T>(itemData);
                }
                else
                {
                    return default(T);
                }
            }
            catch
            {
                return default(T);
            }
        }
    }
}
