/*
 * Static and extension helpers for the game client. They cover scene-hierarchy lookup and cleanup,
 * string and file hashing, gzip string compression, localization lookup, hex color parsing,
 * DOTween-driven UI moves and blur, a shared full-screen click area, and socket messages wrapped
 * with an optional encryption flag. GetActionCube runs an action in a sandbox to count dice: it
 * swaps GameState's sender, view updater and random source for validator and constant versions,
 * then restores them. Move-pair builders turn a target hex into a UnitMove action only when the
 * path fits the selected unit's Agility.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Assets.Logic.LogicBushido;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.PathTools;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Validator;
using Assets.Scripts.Controllers;
using Assets.Scripts.Interfaces;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Scripts.Common;
using Assets.SocketIO.Scripts.SocketIO;
using Assets.Logic.JSONObject;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Tools
{
    public static class Helper
    {
        /// <summary>
        /// This is a Resources-relative path with no extension. Save, Exist and getHash append
        /// ".json" under Application.dataPath/Resources, while DeserializeFromFile loads it through
        /// Resources.Load by this bare path.
        /// </summary>
        public static string pathData = "SaveData/StaticData";
        public static string saveDataDir = "/";
        /// <summary>
        /// Shared generator used by Shuffle; GetRandomBool creates its own instance instead.
        /// </summary>
        static System.Random rng = new System.Random();

        /// <summary>
        /// Depth-first search. Each direct child's name is checked before the search descends into
        /// that child, so the first match in that order wins. A null parent or no match returns
        /// null.
        /// </summary>
        public static GameObject GetChildByName(this GameObject parent, string childName)
        {
            if (null == parent)
            {
                return null;
            }
            GameObject go = null;
            foreach (Transform child in parent.transform)
            {
                if (child.name == childName)
                {

                    return child.gameObject;
                }
                go = child.gameObject.GetChildByName(childName);
                if (go != null)
                {
                    return go;
                }
            }
            return go;
        }

        /// <summary>
        /// Returns true only for null or ""; whitespace-only strings count as non-empty. Because
        /// this is an extension method, calling it on a null reference does not throw.
        /// </summary>
        public static bool EmptyString(this string str)
        {
            return str == string.Empty || str == null;
        }

        public static float GetPhysicalDisplaySize()
        {
            // The diagonal in pixels divided by dots per inch gives inches. For example, 1920x1080
            // at 440 dpi gives sqrt(4852800) ≈ 2203 pixels, or about 5.0 inches. If Screen.dpi
            // reports 0, the float division yields infinity.
            return Mathf.Sqrt(Mathf.Pow(Screen.width, 2) + Mathf.Pow(Screen.height, 2)) / Screen.dpi;
        }

        /// <summary>
        /// Hashes the file at dataPath/GameLogs/&lt;fileStr&gt;Game.txt and returns the 16-byte MD5
        /// digest as 24 Base64 characters. File.OpenRead throws if that file does not exist.
        /// </summary>
        public static string GetMD5LogHash(this string fileStr)
        {
            var filename = Application.dataPath + "/GameLogs/" + fileStr + "Game.txt";
            using (var md5 = MD5.Create())
            using (var str = File.OpenRead(filename))
            {
                return Convert.ToBase64String(md5.ComputeHash(str));
            }
        }

        /// <summary>
        /// Writes the text through a StreamWriter into a gzip stream over a memory buffer. The
        /// writer is flushed before Finish so that all characters reach the compressor, and Finish
        /// writes the gzip trailer. Only then is the buffer rewound and copied out whole.
        /// </summary>
        public static byte[] CompressString(string text)
        {

            using (Stream outFile = new MemoryStream())
            {
                using (GZipOutputStream outStream = new GZipOutputStream(outFile))
                {
                    using (StreamWriter sw = new StreamWriter(outStream))
                    {
                        sw.Write(text);
                        sw.Flush();
                        outStream.Finish();
                        var byteString = new byte[outFile.Length];
                        outFile.Seek(0, SeekOrigin.Begin);
                        outFile.Read(byteString, 0, byteString.Length);
                        return byteString;
                    }

                }
            }
        }

        /// <summary>
        /// Reverses CompressString. A null input returns null rather than throwing.
        /// </summary>
        public static string DecompressString(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }
            using (Stream str = new MemoryStream(bytes))
            {
                using (GZipInputStream gzip = new GZipInputStream(str))
                {
                    using (StreamReader sr = new StreamReader(gzip))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
        }

        public static string GetMD5Hash(this string value)
        {
            string hexString;
            using (var md5 = MD5.Create())
            {
                // Encoding.Unicode is UTF-16LE, so the digest differs from one taken over UTF-8
                // bytes of the same text. The result is 32 lowercase hex characters with the
                // dashes removed.
                var inputBytes = Encoding.Unicode.GetBytes(value);
                var outputBytes = md5.ComputeHash(inputBytes);
                hexString = BitConverter.ToString(outputBytes).Replace("-", string.Empty).ToLower();
            }

            return hexString;
        }

        /// <summary>
        /// Gives the direction from currentHex to newHex in world space, in whole degrees measured
        /// from +X. Vector3.Angle only returns 0 to 180, so a negative y is mirrored to 360 minus
        /// the angle, giving a range of 0 up to but not including 360. For example, diff (0, -1)
        /// gives 90, which becomes 270.
        /// </summary>
        public static int GetAngleBetweenHex(Hex currentHex, Hex newHex)
        {
            var vecSource = Assets.Scripts.Common.MapViewHelper.HexToWorld(newHex);
            var vecDest = Assets.Scripts.Common.MapViewHelper.HexToWorld(currentHex);
            var diff = vecSource - vecDest;
            var result = Vector3.Angle(new Vector3(1, 0, 0), diff);
            if (diff.y < 0)
            {
                result = 360 - result;
            }
            return (int)result;
        }

        /// <summary>
        /// Maps the unit's Quality to a localized rarity label. Any other quality yields an empty
        /// string.
        /// </summary>
        public static string GetStringUnitRarity(this UnitDynamicData unit)
        {
            switch (unit.Quality)
            {
                case (Quality.Common):
                    return GetLocalizationString("loc_unit_rarity_common");

                case (Quality.Rare):
                    return GetLocalizationString("loc_unit_rarity_rare");

                case (Quality.Epic):
                    return GetLocalizationString("loc_unit_rarity_epic");

                case (Quality.Legend):
                    return GetLocalizationString("loc_unit_rarity_legendary");

                default:
                    return string.Empty;
            }
        }

        public static void DeleteGameObgectChild(this GameObject gameObject)
        {
            // Destroy is deferred to the end of the frame, so children remain under the transform,
            // and are still counted, until then.
            foreach (Transform child in gameObject.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        public static void DeleteAllChild(this GameObject gameObject)
        {
            gameObject.transform.DeleteAllChild();
        }

        public static void DeleteAllChild(this Transform Transform)
        {
            foreach (Transform child in Transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        public static void ShakeMainCamera()
        {
            // Shakes the main camera for 0.5 s with strength 40, vibrato 90 and randomness 90.
            Camera.main.DOShakePosition(0.5f, 40, 90, 90);
        }

        /// <summary>
        /// Dry-runs an action to learn dice counts without affecting the visible game. It returns
        /// the selected unit's attack dice count and puts the other unit's defence dice count in
        /// secondCube, using -1 wherever there is no action, no dice or no such unit. The clone
        /// taken first is the snapshot that is restored afterwards.
        /// </summary>
        public static int GetActionCube(Pair<ActionType, object> action, string anotherUniqId, out int secondCube)
        {
            if (action == null || action.Item2 == null)
            {
                secondCube = -1;
                return -1;
            }

            var currentRoom = GameState.Instance.CurrentRoom.Clone();
            var isSinglRoom = GameState.Instance.CurrentRoom.GetType() == typeof(SinglePlayerRoom);
            var isMultiRoom = GameState.Instance.CurrentRoom.GetType() == typeof(MultiplayerRoom);

            var view = GameState.Instance.ViewUpdater;
            var sender = GameState.Instance.ActionSender;

            // Validator sender and updater replace the live ones, and IsView is cleared, so that
            // executing the action neither sends anything nor updates the view. The originals were
            // saved just above and are put back at the end.
            GameState.Instance.ActionSender = new ValidatorActionSender();
            GameState.Instance.ViewUpdater = new ValidatorViewUpdater();
            GameState.Instance.IsView = false;

            // A constant random source makes the dice roll deterministic during the simulation,
            // and the switch to it follows.
            var rand = new ConstRandom(2);

            // Only single-player and multiplayer rooms are replaced by a fresh clone before
            // executing. For any other room type the action runs on the current room object, which
            // is then replaced by the snapshot clone during the restore below.
            if (isSinglRoom)
            {
                GameState.Instance.CurrentRoom = currentRoom.Clone();
            }
            if (isMultiRoom)
            {
                GameState.Instance.CurrentRoom = currentRoom.Clone();
            }
            GameState.Instance.Random.SetType(RandomType.ConstantRandom);
            (GameState.Instance.Random as RandomManager).SetConstRandom(rand);

            GameController.ExecuteAction(action.Item1, action.Item2, null);

            int firstCube;
            var dice = GameState.Instance.CurrentRoom.GetSelectedUnit.GetAttackDice();

            if (dice == null)
            {
                firstCube = -1;
            }
            else
            {
                firstCube = dice.Result.Count;
            }

            // An empty anotherUniqId means there is no defending unit. The defender's defence dice
            // are read only after the action has run, and only if that unit is still on the map.
            if (!anotherUniqId.Equals(string.Empty) && GameState.Instance.DynamycMap.GetUnitByUniqId(anotherUniqId) != null)
            {
                var anotherDice = GameState.Instance.DynamycMap.GetUnitByUniqId(anotherUniqId).GetDefenceDice();
                if(anotherDice == null)
                {
                    secondCube = -1;
                }
                else
                {
                    secondCube = GameState.Instance.DynamycMap.GetUnitByUniqId(anotherUniqId).GetDefenceDice().Result.Count;
                }
            }
            else
            {
                secondCube = -1;
            }

            // In either branch the room becomes a new clone of the pre-action snapshot, which
            // discards every change the simulation made.
            if (isSinglRoom)
            {
                GameState.Instance.CurrentRoom = currentRoom.Clone();
            }
            else
            {
                GameState.Instance.CurrentRoom = currentRoom.Clone();
            }
            // Available move hexes are recomputed for the restored room, and then the normal
            // random type, the sender, the view updater and the IsView flag are put back.
            GameState.Instance.CurrentRoom.GetAvailableMoveHexes();
            GameState.Instance.Random.SetType(RandomType.BushidoRandom);
            GameState.Instance.ActionSender = sender;
            GameState.Instance.ViewUpdater = view;
            GameState.Instance.IsView = true;

            return firstCube;
        }

        /// <summary>
        /// Builds a UnitMove action for the selected unit. It returns null if the target is the
        /// unit's own hex, is not among the room's available moves, has an empty path, or needs
        /// more steps than Agility allows.
        /// </summary>
        public static Pair<ActionType, object> MakeMovePair(Hex to)
        {
            if (to.X == GameState.Instance.DynamycMap.GetUnitHex(GameState.Instance.CurrentRoom.GetSelectedUnit).X &&
                to.Y == GameState.Instance.DynamycMap.GetUnitHex(GameState.Instance.CurrentRoom.GetSelectedUnit).Y)
            {
                return null;
            }

            if (!GameState.Instance.CurrentRoom.IsHexInAvailableMove(to))
            {
                return null;
            }

            var path =
                MapViewController.I.FindPath(
                    GameState.Instance.DynamycMap.GetUnitHex(GameState.Instance.CurrentRoom.GetSelectedUnit),
                    to,
                    GameState.Instance.CurrentRoom.GetSelectedUnit.GetGameStat("Agility"), null);
            // The track is compared as Track.Count - 1 steps, so with Agility 3 a 5-hex track
            // counts as 4 steps and is rejected.
            if (path.Track.Count <= 0 ||
                path.Track.Count - 1 > GameState.Instance.CurrentRoom.GetSelectedUnit.GetGameStat("Agility"))
            {
                return null;
            }

            var p = new MoveActionParams
            {
                OwnerId = GameState.Instance.MyId,
                Path = path,
                UnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit,
            };

            return new Pair<ActionType, object>(ActionType.UnitMove, p);
        }

        public static Pair<ActionType, object> MakeMovePairByEndHex(UnitView unit , Hex to)
        {
            if (unit == null || to == null)
                return null;
            var path = new PathTrack();

            // A* runs from the unit's current cell to the target cell, and ReconstructPathUpdated
            // is given the unit's Agility from InGameStats.
            AStarSearch AStarSearch = new AStarSearch(GameState.Instance.DynamycMap.GetCellByHex(unit.CurrentHex), GameState.Instance.DynamycMap.GetCellByHex(to), false, false);
            
            var list = AStarSearch.ReconstructPathUpdated(GameState.Instance.DynamycMap.GetUnitByUniqId(unit.UniqId).InGameStats["Agility"]);
            // A null list, or a list with fewer than two cells, has no hex beyond the start to
            // move to, so no action is built.
            if (list == null || list.Count < 2)
                return null;
            foreach (var cellData in list)
            {
                path.Track.Add(new PathTrack.TrackStep{Hex = cellData.Hex});
            }

            var p = new MoveActionParams
            {
                OwnerId = GameState.Instance.MyId,
                Path = path,
                UnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit,
            };

            return new Pair<ActionType, object>(ActionType.UnitMove, p);
        }

        public static void AddChildWithoutInstantiate(this GameObject parent, GameObject child)
        {
            // worldPositionStays is false, so the child keeps its local position, rotation and
            // scale relative to the new parent.
            child.transform.SetParent(parent.transform, false);
        }

        public static int GetMinutes(this int timestamp)
        {
            // Converts milliseconds to minutes, rounding up: 90000 gives 1.5, which becomes 2, and
            // 0 gives 0.
            return (int)Math.Ceiling(timestamp / 1000f / 60);
        }

        /// <summary>
        /// Falls back to returning the key itself when the config is missing, the key is unknown,
        /// or there is no entry for the current language.
        /// </summary>
        public static string GetLocalizationString(this string key)
        {
            if (Game.I.Config == null)
            {
                return key;
            }
            if (Game.I.Config.Localization.Text.ContainsKey(key) == false)
            {
                return key;
            }
            if (Game.I.Config.Localization.Text[key].ContainsKey(Game.I.Settings.Localization) == false)
            {
                return key;
            }
            return Game.I.Config.Localization.Text[key][Game.I.Settings.Localization];
        }

        public static Color Parse(this string hexstring)
        {
            // The "#" and "0x" prefixes are checked one after the other, so both are stripped if
            // both appear. The remainder must be exactly six hex digits, otherwise an exception is
            // thrown; byte.Parse also throws on non-hex characters.
            if (hexstring.StartsWith("#"))
                hexstring = hexstring.Substring(1);
            if (hexstring.StartsWith("0x"))
                hexstring = hexstring.Substring(2);

            if (hexstring.Length != 6){
                    throw new Exception(string.Format("{0} is not a valid color string.", hexstring));
            }

            byte r = byte.Parse(hexstring.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hexstring.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hexstring.Substring(4, 2), NumberStyles.HexNumber);

            // Alpha is always 255. For example, "#FF8000" gives r=255, g=128, b=0, which converts
            // to Color (1, ≈0.502, 0, 1).
            return new Color32(r, g, b, 255);
        }

        /// <summary>
        /// Returns the Base64 MD5 digest of the file's contents; getHash uses it on the static data
        /// json.
        /// </summary>
        public static string GetMD5HashFromFile(string fileName)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            FileStream file = System.IO.File.OpenRead(fileName);
            var md5String = Convert.ToBase64String(md5.ComputeHash(file));
            file.Close();
            return md5String;
        }

        public static Vector3 HexToWorld(Hex hex, float z = 0)
        {
            return new Vector3();
        }

        /// <summary>
        /// Creates or overwrites Resources/SaveData/StaticData.json under Application.dataPath and
        /// writes the data followed by a newline.
        /// </summary>
        public static void Save(string data)
        {
            string jsonPath = Application.dataPath + "/Resources/" + pathData + ".json";
            StreamWriter writer = System.IO.File.CreateText(jsonPath);
            writer.WriteLine(data);
            writer.Close();
        }

        public static ConfigData DeserializeFromFile()
        {
            // If no TextAsset exists at that path, Resources.Load returns null and the ToString
            // call throws.
            TextAsset bundle = (TextAsset)Resources.Load(pathData, typeof(TextAsset));
            return Utils.FromJson<ConfigData>(bundle.ToString());
        }

        public static bool Exist()
        {
            string jsonPath = Application.dataPath + "/Resources/" + pathData + ".json";
            return System.IO.File.Exists(jsonPath);
        }

        public static string getHash()
        {
            string jsonPath = Application.dataPath + "/Resources/" + pathData + ".json";
            return Helper.GetMD5HashFromFile(jsonPath);
        }

        public static Hex WorldToHex(Vector2 world)
        {
            return new Hex();
        }

        /// <summary>
        /// Shifts the transform at once by (height + offset) times direction along y; a direction
        /// of -1 moves it up. For example, height 100 and offset 10 lower y by 110. Objects without
        /// a RectTransform are left unchanged.
        /// </summary>
        public static void MoveYOnSizeImmediately(this Transform root,
            int direction = 1,
            float offset = 0, TweenCallback callback = null)
        {
            var rect = root.GetComponent<RectTransform>();
            if (rect == null)
            {
                return;
            }
            root.localPosition = new Vector3(root.localPosition.x,
                root.localPosition.y - direction * (rect.rect.height + offset));
        }

        public static void MoveYOnSize(this Transform root,
            int direction = 1,
            float animationSpeed = 1f,
            float offset = 0, TweenCallback callback = null)
        {
            var rect = root.GetComponent<RectTransform>();
            if (rect == null)
            {
                return;
            }
            // DOKill(true) first completes any running tweens on the rect and the transform, so
            // the target below is computed from where a previous move would have ended.
            // animationSpeed is passed as the tween's duration in seconds.
            rect.DOKill(true);
            root.DOKill(true);
            root.DOLocalMoveY(root.localPosition.y - direction * (rect.rect.height + offset),
                animationSpeed).OnComplete(callback);
        }

        public static void MoveXOnSize(this Transform root,
            int direction = 1,
            float animationSpeed = 1f,
            float offset = 0)
        {
            var rect = root.GetComponent<RectTransform>();
            if (rect == null)
            {
                return;
            }
            // DOKill(false) stops running tweens without completing them, so this move starts from
            // wherever a previous one was interrupted and travels (width + offset) times
            // direction.
            rect.DOKill(false);
            root.DOKill(false);
            root.DOLocalMoveX(root.localPosition.x - direction * (rect.rect.width + offset),
                animationSpeed);
        }

        public static void AddLocalPosX(this Transform root, float x)
        {
            root.localPosition = new Vector3(root.localPosition.x + x, root.localPosition.y, root.localPosition.z);
        }

        public static void AddLocalPosY(this Transform root, float y)
        {
            root.localPosition = new Vector3(root.localPosition.x, root.localPosition.y + y, root.localPosition.z);
        }

        public static Vector3 GetVector3(Vec2 vec2)
        {
            return new Vector3(vec2.x, vec2.y);
        }

        static GameObject _globalClickArea;

        /// <summary>
        /// Looks up GlobalClickArea lazily and caches it. Unity's null check also treats a
        /// destroyed object as null, so the lookup is repeated after the object is gone.
        /// GameObject.Find only finds active objects.
        /// </summary>
        public static GameObject GlobalClickArea
        {
            get
            {
                if (_globalClickArea == null)
                {
                    _globalClickArea = GameObject.Find("GlobalClickArea");
                }
                return _globalClickArea;
            }
        }

        /// <summary>
        /// Tweens blurSize to 3 to enable the blur or to 0 to disable it, over 0.1 s. Enabling
        /// turns the component on before the tween starts, and disabling turns it off once the
        /// tween completes. If the tween is killed, OnKill leaves the component on or off according
        /// to the requested state.
        /// </summary>
        public static void EnableBlur(this GameObject go, bool enable)
        {
            if (go != null)
            {
                var bo = go.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
                bo.DOKill(false);
                if (bo != null)
                {
                    if (enable)
                    {
                        bo.enabled = true;
                    }
                    int t = enable ? 3 : 0;
                    DOTween.To(() =>
                    {
                        return bo.blurSize;
                    }, x =>
                    {
                        bo.blurSize = x;
                    }, t, 0.1f).OnComplete(() =>
                    {
                        if (!enable)
                        {
                            bo.enabled = false;
                        }
                    }).OnKill(() =>
                    {
                        if (enable)
                        {
                            bo.enabled = true;
                        }
                        else
                        {
                            bo.enabled = false;
                        }
                    });
                }
            }
        }

        public static void SetGlobalRaycastBlock(bool block)
        {
            // This does a fresh GameObject.Find instead of using the cached GlobalClickArea.
            var go = GameObject.Find("GlobalClickArea");
            if (go == null)
            {
                return;
            }
            var clickArea = go.GetComponent<UnityEngine.UI.Image>();
            if (clickArea != null)
            {
                clickArea.raycastTarget = block;
            }
        }

        /// <summary>
        /// Arms the full-screen click area for a single click. The caller's listener is added
        /// first, so it runs before the second listener turns raycasts off and removes every
        /// listener, including the caller's.
        /// </summary>
        public static void SetGlobalClick(UnityEngine.Events.UnityAction call)
        {
            if (GlobalClickArea == null)
            {
               return;
            }
            var clickArea = GlobalClickArea.GetComponent<UnityEngine.UI.Button>();
            var image = GlobalClickArea.GetComponent<UnityEngine.UI.Image>();
            if (clickArea == null || image == null)
            {
                return;
            }
            image.raycastTarget = true;
            clickArea.onClick.AddListener(call);
            clickArea.onClick.AddListener(delegate
            {
                image.raycastTarget = false;
                clickArea.onClick.RemoveAllListeners();
            });
        }

        public static void BlockAllClick(bool block)
        {
            if (GlobalClickArea == null)
            {
                return;
            }
            var clickArea = GlobalClickArea.GetComponent<UnityEngine.UI.Image>();
            clickArea.raycastTarget = block;
        }

        /// <summary>
        /// A non-null payload is wrapped as {"encrypted": flag, "data": ...}, where data is either
        /// the JSON object itself or its text encrypted by Crypto. A null payload emits the event
        /// with no data and no wrapper.
        /// </summary>
        public static void SendAction(this SocketIOComponent c,string actionName, JSONObject data = null, bool useEncrypt = false)
        {
            var dataObject = new JSONObject();
            if (data != null)
            {
                dataObject.AddField("encrypted", useEncrypt);
                if(!useEncrypt)
                    dataObject.AddField("data", data);
                else
                {
                    string encodeString = Crypto.Instance.Encrypt(data.ToString());
                    dataObject.AddField("data", encodeString);
                }

                c.Emit(actionName, dataObject);
            }
            else
            {
                c.Emit(actionName);
            }
        }

        /// <summary>
        /// Returns default(T) unless both "encrypted" and "data" fields exist. Otherwise the data
        /// field is read as a JSON string, decrypted when the flag is set, and the resulting text
        /// is deserialized into T.
        /// </summary>
        public static T GetData<T>(this JSONObject d)
        {
            if (d == null || !d.HasFields("encrypted", "data"))
                return default(T);

            var encrypted = (bool)d.GetField("encrypted");
            var encodeString = Utils.FromJson<string>(d.GetField("data").ToString());
            encodeString = encrypted ? Crypto.Instance.Decrypt(encodeString) : encodeString;
            var backData = Utils.FromJson <T>(encodeString);
            return backData;
        }

        /// <summary>
        /// Fisher–Yates shuffle done in place. Each pass swaps position n with a random index from
        /// 0 to n inclusive, and lists with zero or one item are left unchanged.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        /// <summary>
        /// Selecting the field in the EventSystem and simulating a pointer click on it activates it
        /// for typing.
        /// </summary>
        public static void Focus(this InputField field)
        {
            EventSystem.current.SetSelectedGameObject(field.gameObject);
            field.OnPointerClick(new PointerEventData(EventSystem.current));
        }

        public static bool GetRandomBool()
        {
            var rnd = new System.Random();
            // Next(0, 2) returns 0 or 1, so only 1 maps to true.
            return rnd.Next(0, 2) == 1;
        }
    }
}
