using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Admin;
using Assets.Admin.UnitTests.Scripts;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        static JObject StoreOf(ServerStandIn server) => JObject.Parse(File.ReadAllText(server.StoreFile));

        [Fact]
        public void TheValidatorReplaysBattleLogsToTheirFinalRoomHash()
        {
            var log = BattleLogs.Record(777, "battle-valid");
            var winner = GameState.Instance.CurrentRoom.GetWinnerId();
            // The same battle with one action changed: the winner's last move ends a hex short.
            var changed = (JObject)log.DeepClone();
            changed["_id"] = "battle-changed";
            var move = ((JObject)changed["Logs"]).Properties().Select(p => (JObject)p.Value)
                .Last(a => (int)a["Type"] == 0 && (string)JObject.Parse((string)a["DataJSON"])["OwnerId"] == winner);
            var moveData = JObject.Parse((string)move["DataJSON"]);
            var track = (JArray)moveData["Path"]["Track"];
            Assert.True(track.Count > 1);
            track.Last.Remove();
            move["DataJSON"] = moveData.ToString(Newtonsoft.Json.Formatting.None);

            var data = BattleLogs.DataFolder(log, changed);
            try
            {
                using var server = ServerStandIn.Start(data);
                using var client = HostClient.Start("Validator");
                Assert.True(client.RunUntil(() => File.Exists(server.StoreFile) && StoreOf(server)["validations"] is JObject v && v.Count == 2), server.Log);

                var results = (JObject)StoreOf(server)["validations"];
                Assert.Equal((string)log["LogHash"], (string)results["battle-valid"]["HashResult"]);
                Assert.Equal("p1", (string)results["battle-valid"]["UserId"]);
                Assert.NotEqual((string)log["LogHash"], (string)results["battle-changed"]["HashResult"]);
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        [Fact]
        public void TheReplayDebuggerReplaysBothSidesMarksDesyncsAndStepsToTheEnd()
        {
            var log = BattleLogs.Record(4242, "battle-t4");
            // One step whose receiver reported another room hash than its sender.
            var steps = ((JObject)log["Logs"]).Properties().ToList();
            var desync = steps[steps.Count / 2];
            desync.Value["SParams"]["RoomHashReciever"] = "another hash";

            var data = BattleLogs.DataFolder(log);
            try
            {
                using var server = ServerStandIn.Start(data);
                using var client = HostClient.Start("ReplayDebug");
                ReplayConnection replay = null;
                Assert.True(client.RunUntil(() => (replay = Object.FindObjectOfType<ReplayConnection>()) != null && replay.ScrollGridLeft.transform.childCount > 0), server.Log);
                var battle = replay.ScrollGridLeft.transform.GetChild(0).gameObject;
                Assert.StartsWith("battle-t4 p1 vs p2", battle.GetComponent<ReplayButtonBattle>().ButtonText.text);

                battle.GetComponent<Button>().onClick.Invoke();
                client.RunUntil(() => false, 0.2);
                // Each side lists the steps between InitRoom and the last one; only the desync is red.
                var stepIds = steps.Skip(1).Take(steps.Count - 2).Select(p => p.Name).ToList();
                foreach (var grid in new[] { replay.ScrollGridLeft, replay.ScrollGridRight })
                {
                    var buttons = Enumerable.Range(0, grid.transform.childCount).Select(i => grid.transform.GetChild(i).gameObject).ToList();
                    Assert.Equal(stepIds.Count, buttons.Count);
                    var red = buttons.Select((b, i) => b.GetComponent<Image>().color == new Color(1, 0, 0) ? stepIds[i] : null).Where(x => x != null);
                    Assert.Equal(new[] { desync.Name }, red);
                }

                // The battle view is set up 2 s after the click (InitOnMap); stepping from the start runs
                // every action and plays its animations; the live room ends as the battle did.
                var initOnMap = Time.time + 2;
                client.RunUntil(() => Time.time > initOnMap);
                PlayToTheEnd(client, replay, 0, steps.Count, log);
                // Next past the last step runs nothing more.
                replay.PlayNextButton.onClick.Invoke();
                Assert.Equal((string)log["LogHash"], Utils.GetMD5Hash(GameState.Instance.CurrentRoom));

                // A step clicked in either list restores the room before it (the view follows 1 s
                // later), and Next plays on from there to the battle's end.
                foreach (var grid in new[] { replay.ScrollGridLeft, replay.ScrollGridRight })
                {
                    var step = stepIds.Count / 2;
                    grid.transform.GetChild(step).GetComponent<Button>().onClick.Invoke();
                    var initOnAction = Time.time + 1.5f;
                    client.RunUntil(() => Time.time > initOnAction);
                    PlayToTheEnd(client, replay, step + 1, steps.Count, log);
                }
                Assert.Empty(client.Log.Exceptions);
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        static void PlayToTheEnd(HostClient client, ReplayConnection replay, int from, int count, JObject log)
        {
            for (int i = from; i < count; i++)
            {
                replay.PlayNextButton.onClick.Invoke();
                Assert.True(client.RunUntil(() => AnimationViewController.I.IsAllAnimationComplete(), 10), "the animations of step " + i + " do not end");
            }
            Assert.Equal((string)log["LogHash"], Utils.GetMD5Hash(GameState.Instance.CurrentRoom));
        }

        [Fact]
        public void TheRuleTestHarnessRecordsSavesLoadsAndRunsTestsAndReportsFailures()
        {
            using var server = ServerStandIn.Start();
            using var client = HostClient.Start("UnitTests");
            UnitTestControllerStart harness = null;
            Assert.True(client.RunUntil(() => (harness = UnitTestControllerStart.Instance) != null && harness.StartScreen.activeSelf), server.Log);

            // A room on the first map of data/, set up with the harness's services and no view: a
            // swordsman each side, side by side, a card and the dice.
            typeof(UnitTestControllerStart).GetMethod("InitRoom", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(RoomBushido), typeof(bool) }, null)
                .Invoke(harness, new object[] { UnitTestRoom.CreateRoom(0), false });
            PlaceUnit(harness, "swordsman1", false, 0, 0);
            PlaceUnit(harness, "swordsman1", true, 1, 0);
            harness.CreateCard();
            var card = harness.CardCreateHUD.GetComponent<CreateCardHudController>();
            card.CardCode.text = "pommelhit";
            card.SetUnit();
            harness.CreateRandom();
            var dice = harness.RandomHUD.GetComponent<CreateRandomHudController>();
            // A die of 0 is refused: the field turns red.
            dice.Randoms.text = "2,0,6";
            dice.SetRandoms();
            Assert.Equal(Color.red, dice.Randoms.textComponent.color);
            dice.Randoms.text = "3,5,1";
            dice.SetRandoms();

            // Recorded: the room, then a new round; the new round's step gets the left side's morale
            // as expected, once as it is and once one more.
            harness.StartTestRecord();
            harness.StartNewRound();
            harness.StopRecord();
            var steps = Children(harness.Content);
            Assert.Equal(new[] { "ReinitAfterHash", "StartNewRound" }, steps.Select(b => b.transform.Find("Text").GetComponent<Text>().text));
            steps[1].GetComponent<Button>().onClick.Invoke();
            var morale = Children(harness.TurnResultHUD.Content).First(r => r.transform.Find("FieldName")?.GetComponent<Text>().text == "Мораль");
            int actual = int.Parse(morale.transform.Find("FieldValue").GetComponent<Text>().text);
            foreach (var (name, expected) in new[] { ("as played", actual), ("one more", actual + 1) })
            {
                morale.transform.Find("ShouldBe").GetComponent<InputField>().text = expected.ToString();
                morale.transform.Find("SetButton").GetComponent<Button>().onClick.Invoke();
                harness.SaveTest();
                var save = harness.SaveTestHUD.GetComponent<SaveTestHudController>();
                save.NameField.text = name;
                save.SaveButton.onClick.Invoke();
            }
            Assert.True(client.RunUntil(() => File.Exists(server.StoreFile) && StoreOf(server)["unitTests"] is JArray t && t.Count == 2), server.Log);

            // Loaded back from the stand-in twice and run all: each test once, with its result.
            int shown = harness.Content.transform.childCount;
            foreach (var loaded in new[] { 2, 4 })
            {
                harness.GetAllTestTo();
                Assert.True(client.RunUntil(() => harness.Content.transform.childCount == shown + loaded), server.Log);
            }
            harness.CheckAllTest.onClick.Invoke();
            Assert.Equal(2, harness.AllTestResultHud.Content.transform.childCount);
            var results = Children(harness.AllTestResultHud.Content).ToDictionary(
                r => r.transform.Find("Field").GetComponent<Text>().text, r => r.transform.Find("Value").GetComponent<Text>().text);
            Assert.Equal("True", results["as played"]);
            Assert.Equal("False", results["one more"]);
        }

        static List<GameObject> Children(GameObject parent) =>
            Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject).ToList();

        /// <summary>
        /// A unit set up on the unit HUD and put on a hex as the harness's Update does with the hex
        /// clicked (Input is inert here; no figure: the room has no view).
        /// </summary>
        static void PlaceUnit(UnitTestControllerStart harness, string code, bool enemy, int x, int y)
        {
            harness.CreateUnit();
            var hud = harness.UnitCreateHUD.GetComponent<CreateUnitHudController>();
            hud.UnitCode.text = code;
            hud.UnitLevel.text = "2";
            hud.UnitExp.text = "0";
            hud.IsEnemy.isOn = enemy;
            hud.SetUnit();
            var pending = typeof(UnitTestControllerStart).GetField("_currentUnitData", BindingFlags.NonPublic | BindingFlags.Instance);
            var unit = (UnitAdderData)pending.GetValue(harness);
            unit.UnitHex = new Hex(x, y);
            GameState.Instance.CurrentRoom.AddUnitToMap(unit, true);
            harness.WorkHUD.SetActive(true);
            pending.SetValue(harness, null);
        }
    }
}
