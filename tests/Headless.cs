/*
 * Sets up the rules engine to run without a scene. It finds the repository's data folder, loads
 * the static and player JSON into Game.I and wires GameState with a logger, view updater, action
 * sender, reporter and emitter that need no view. Start does this in order: it clears the
 * singletons, loads the data, then sets up GameState. CreateRoomJson reads PlayerData.json on its
 * own, so it does not depend on Game.I.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.SinglePlayer;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Validator;
using Assets.Bot;
using Newtonsoft.Json.Linq;

namespace Tests
{
    /// <summary>The headless set-up the code itself uses (validator, bots): the rules engine with no view.</summary>
    public static class Headless
    {
        /// <summary>
        /// Worked out again on each read by walking up from the output folder to the first ancestor
        /// that holds data/StaticData.json.
        /// </summary>
        public static string Root
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "data", "StaticData.json"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static string ReadData(string name) => File.ReadAllText(Path.Combine(Root, "data", name));

        /// <summary>Drops every process-wide singleton, so each test starts from a new program.</summary>
        public static void ResetSingletons()
        {
            UnityEngine.FrameRunner.Reset();
            // Reflection sets each type's private static _instance to null, so the next access
            // builds a new one; the ?. skips any of these types that has no such field.
            foreach (var t in new[] { typeof(GameState), typeof(Game), typeof(Service), typeof(GameEventHolder) })
                t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
        }

        /// <summary>Loads data/ the way EventHandler.ParseStaticData and getPlayerData do.</summary>
        public static void LoadData(string userId = "p1")
        {
            var s = Utils.FromJson<GetterStaticData>(ReadData("StaticData.json"));
            Game.I.Config = s.ConfigData;
            Game.I.Maps = s.MapsData;
            Game.I.RatingConfig = s.RatingData;
            Game.I.Campaigns = s.Campaigns;
            Game.I.ChestsImages = s.ChestsImages;
            Game.I.Arena = s.Arena;
            Game.I.QuestData = s.QuestData;
            // Each user gets the same profile file; only the id and the name are overwritten
            // below.
            var p = Utils.FromJson<GetterPlayerData>(ReadData("PlayerData.json"));
            Game.I.Me = p.Data;
            Game.I.Me.UserId = userId;
            Game.I.Me.UserName = userId;
        }

        /// <summary>GameState with the validator's view, the local action sender and a logger.</summary>
        public static void Start(string userId = "p1")
        {
            // The reset comes before the load, so the data lands in a fresh Game.I.
            ResetSingletons();
            LoadData(userId);
            var gs = GameState.Instance;
            gs.Logger = new TestLogger();
            gs.ViewUpdater = new ValidatorViewUpdater();
            gs.ActionSender = new SinglePlayerActionSender();
            gs.ValidatorReporter = new ServerReportValidation();
            gs.Emiter = new EmptyEmitter();
            gs.IsView = false;
        }

        /// <summary>CreateRoomData for two players with the profile's skirmish warband (unit ids made unique per player) and its paints.</summary>
        public static string CreateRoomJson(string p1 = "p1", string p2 = "p2")
        {
            var me = JObject.Parse(ReadData("PlayerData.json"))["Data"];
            JObject Player(string id)
            {
                var units = new JObject();
                foreach (var u in ((JObject)me["Army"]["PlayerUnits"]).Properties())
                {
                    var unit = (JObject)u.Value.DeepClone();
                    // The player id is put in front of each unit's key, so "p1" and "unit1" give
                    // "p1_unit1"; the two players' units stay apart in one room.
                    unit["UniqId"] = id + "_" + u.Name;
                    units[id + "_" + u.Name] = unit;
                }
                var deck = new JObject();
                // Card keys get the same prefix; the card codes, which are the values, stay
                // shared.
                foreach (var c in ((JObject)me["Army"]["PlayerCards"]).Properties()) deck[id + "_" + c.Name] = c.Value;
                // Colors come from the first warband's BasePaints.
                return new JObject { ["PlayerId"] = id, ["Name"] = id, ["Level"] = 1, ["Units"] = units, ["Deck"] = deck, ["Colors"] = me["Warbands"]["Items"][0]["BasePaints"].DeepClone() };
            }
            // Both players share a fixed room id, map 0 and a casual room.
            return new JObject { ["_id"] = "room1", ["Players"] = new JArray(Player(p1), Player(p2)), ["MapId"] = 0, ["Casual"] = true }.ToString();
        }

        public class TestLogger : ILogger
        {
            /// <summary>
            /// Only LogException calls are kept, so tests can check for exceptions; the other Log
            /// calls are dropped.
            /// </summary>
            public readonly List<string> Exceptions = new List<string>();
            public void Log(string key, string value) { }
            public void Log(string value) { }
            public void LogException(string exception) { Exceptions.Add(exception); }
        }
    }
}
