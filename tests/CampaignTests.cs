/*
 * Drives campaign missions end to end through CampaignSession, which points the persistent data
 * path at a session folder and records emitter calls, view animations and played actions. Each
 * test sets Strategy before StartMission, because BuildScene hands Strategy to the HeadlessPlayer
 * only when the Game scene is built. Each test then starts a mission, seeds the random source and
 * steps frames with RunUntil until a condition holds. Results are read from the emitter's records,
 * the room (or the last room once it is left), the profile in Game.I.Me and the files under the
 * folder's SavedData.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Views;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class CampaignTests
    {
        /// <summary>
        /// Test output sink; collected errors are written here before Assert.Empty, so a failing
        /// run shows what was logged.
        /// </summary>
        readonly ITestOutputHelper _out;
        public CampaignTests(ITestOutputHelper output) { _out = output; }

        /// <summary>
        /// Mission 0 of data's campaign, won: the player's turns through the action sender, the computer's
        /// through SkyNet on the frames, the turns handed on by the client's animations, the script run by
        /// CheckSingleCondition (start -> StartNewRound, IsPlayerKillAllUnitsAI -> FinishMission).
        /// </summary>
        [Fact]
        public void CampaignMissionRunsFromStartToItsEnd()
        {
            using (var s = new CampaignSession())
            {
                // Set before StartMission; assigning it later would leave the scene's
                // HeadlessPlayer with a null Act, so it would never move.
                s.Strategy = Players.Fighter();
                s.StartMission(0, 0);
                Assert.True(GameState.Instance.IsSinglePlayer);
                Assert.IsType<SinglePlayerRoom>(GameState.Instance.CurrentRoom);
                Assert.NotNull(UnityEngine.GameObject.Find("SkyNet"));
                // The seed is executed after the mission has started, so it fixes the random rolls
                // of play from here on, not the room's set-up.
                GameController.ExecuteAction(ActionType.SeedRandom, 4242);
                // A first SaveCampaignProgress call marks the mission as finished; 3000 frames of
                // 0.5 s is the cap before the test fails.
                Assert.True(s.RunUntil(() => s.Emitter.CampaignProgress.Count > 0, 3000));

                // s.Room falls back to LastRoom, so this still works if the battle room has
                // already been replaced or left.
                var room = s.Room;
                Assert.True(room.PlayerKillAllUnitsAI());
                Assert.False(room.AllMyUnitsDead());
                Assert.True(room.IsConditionComplete("start") && room.IsConditionComplete("win"));
                Assert.False(room.IsConditionComplete("lose"));
                var progress = s.Emitter.CampaignProgress.Single();
                Assert.Equal(0, progress.CampaignId);
                Assert.Equal(0, progress.MissionId);
                // A normal campaign keeps no carried squad.
                Assert.Empty(s.Emitter.CampaignStates);
                // Both sides played: the computer moved and struck on its own turns.
                Assert.True(s.Actions.Count(ActionType.UnitMove, "AI") > 0);
                Assert.True(s.Actions.Count(ActionType.UnitKick, "AI") > 0);
                // The owner id is taken from the selected unit when each action is built, so
                // "User" counts only the human side's blows.
                Assert.True(s.Actions.Count(ActionType.UnitKick, "User") + s.Actions.Count(ActionType.UnitShoot, "User") > 0);
                foreach (var e in s.Errors) _out.WriteLine(e);
                Assert.Empty(s.Errors);
            }
        }

        /// <summary>
        /// After a won mission: the daily quest counts, the achievement stats (the Android client's, which
        /// it sends to the server) and the battle experience.
        /// </summary>
        [Fact]
        public void AfterAMissionQuestCountsAchievementStatsAndExperience()
        {
            using (var s = new CampaignSession())
            {
                // The Android client's achievements, made as AndroidLogInController makes them.
                GameState.Instance.Achievement = new UnityEngine.GameObject("Achievement").AddComponent<Assets.Scripts.Tools.Android.GoogleGamesAchievement>();
                s.Strategy = Players.Fighter();
                s.StartMission(0, 0);
                GameController.ExecuteAction(ActionType.SeedRandom, 4242);
                Assert.True(s.RunUntil(() => s.Emitter.CampaignProgress.Count > 0, 3000));
                var room = s.Room;
                // Damage dealt by the player's side, read from the room; the quest count and
                // achievement total below must both match it exactly.
                int dealt = room.DamageDealed["User"];
                Assert.True(dealt > 0);

                var quests = Assets.Logic.LogicBushido.DailyQuests.QuestConditionCounter.GetConditionList("User").ToDictionary(x => x.Type, x => x.ConditionCount);
                Assert.Equal(1, quests[Assets.Logic.LogicBushido.DailyQuests.QuestConditionType.WinBattle]);
                // Two enemy units killed; the experience check below relies on the same two kills.
                Assert.Equal(2, quests[Assets.Logic.LogicBushido.DailyQuests.QuestConditionType.KillEnemyUnit]);
                Assert.Equal(dealt, quests[Assets.Logic.LogicBushido.DailyQuests.QuestConditionType.DamageDeal]);
                Assert.Equal(0, quests[Assets.Logic.LogicBushido.DailyQuests.QuestConditionType.UseOrder]);
                Assert.Equal(1, quests[Assets.Logic.LogicBushido.DailyQuests.QuestConditionType.BattleFinished]);

                // Only the player's own blows count (not the computer's, nor its trial runs).
                var stats = Assets.Logic.LogicBushido.Data.Game.I.Me.AchievementsStats;
                Assert.Equal(dealt, stats.TotalDamageDealed);
                Assert.Equal(2, stats.KillByMelee + stats.KillByRange);
                // They go to the server in batches, at most one every four seconds.
                Assert.True(s.RunUntil(() => s.Emitter.AchievementStats.Count > 0 && s.Emitter.AchievementStats.Last().TotalDamageDealed == dealt, 20));

                // Experience by the tier and level of each fallen enemy: two level-1 units, 10 each.
                var exp = room.GetBattleExp();
                // Two fallen level-1 enemies at 10 each: 2 × 10 = 20; the computer killed nothing,
                // so its total is 0.
                Assert.Equal(20, exp["User"]);
                Assert.Equal(0, exp["AI"]);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void LostMissionRunsLoseMissionAndLeavesTheMap()
        {
            using (var s = new CampaignSession())
            {
                // The player's side is left to be beaten, so the mission must end through its lose
                // condition.
                s.Strategy = Players.Idler();
                s.StartMission(0, 0);
                GameController.ExecuteAction(ActionType.SeedRandom, 99);
                // IsAllMyUnitsDead -> LoseMission: EndCampaignMap ends the battle (give up) and removes the computer.
                Assert.True(s.RunUntil(() => GameState.Instance.CurrentRoom == null, 6000));
                foreach (var e in s.Errors) _out.WriteLine(e);
                // Exactly one EndCampaignMap shows the map was left once, not twice.
                Assert.Equal(1, s.View.Count(AnimationType.EndCampaignMap));
                Assert.True(s.Room.AllMyUnitsDead());
                Assert.False(s.Room.PlayerKillAllUnitsAI());
                Assert.Null(GameState.Instance.CurrentRoom);
                Assert.False(GameState.Instance.IsSinglePlayer);
                Assert.Equal(1, s.View.SurrenderCalls);
                // A lost mission of a normal campaign saves no progress and resets nothing.
                Assert.Empty(s.Emitter.CampaignProgress);
                Assert.Empty(s.Emitter.CampaignResets);
                // One more frame lets the removal of the computer's SkyNet object take effect
                // before the lookup.
                UnityEngine.FrameRunner.Step();
                Assert.Null(UnityEngine.GameObject.Find("SkyNet"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void PveProgressIsSavedAndItsSurvivorsGoToTheNextMission()
        {
            using (var s = new CampaignSession())
            {
                // Must run before StartMission, since the campaign type decides which warband
                // mission 0 uses and whether progress is kept.
                MakeEventCampaign(false);
                s.Strategy = Players.Fighter();
                s.StartMission(0, 0);
                GameController.ExecuteAction(ActionType.SeedRandom, 8);
                // Mission 0 of an event campaign takes the profile's event warband.
                Assert.Equal(new[] { "swordsman1", "spearman2", "archer5" }, s.Room.GetMap().GetAllyUnit("User").Select(u => u.UnitCode));
                // PlayerUnit2 stands on hex (0, 3) at the start of the mission.
                Assert.Equal(new Assets.Logic.LogicBushido.Map.Hex(0, 3), s.Room.GetMap().GetUnitHex("PlayerUnit2"));
                Assert.True(s.RunUntil(() => s.Emitter.CampaignProgress.Count > 0, 3000));
                var dead = s.Room.GetDeadUnitsList()["User"];
                Assert.Single(dead);
                // Survivor ids at the mission's end; both the saved struct and the next mission's
                // squad are compared with this list.
                var alive = s.Room.GetMap().GetAllyUnit("User").Where(u => u.IsLive).Select(u => u.UniqId).ToList();

                // Saved three ways: the file database, the emitter, the profile.
                var saved = Assets.Logic.LogicBushido.SinglePlayer.CampaignHelper.GetCampaignSaveStruct(0, 0);
                Assert.Equal(alive.OrderBy(x => x), saved.PlayerData.Units.Keys.OrderBy(x => x));
                Assert.Equal(dead.OrderBy(x => x), saved.DeadUnits.Select(u => u.UniqId).OrderBy(x => x));
                // The save of campaign 0, mission 0 is written under the session folder as
                // 00.wbbd.
                Assert.True(File.Exists(Path.Combine(s.Folder, "SavedData", "00.wbbd")));
                Assert.Contains(s.Emitter.CampaignStates, x => x.Item1 == 0 && x.Item2 == 0);
                Assert.True(Assets.Logic.LogicBushido.Data.Game.I.Me.Campaigns[0].States.ContainsKey(0));
                Assert.Equal(0, s.Emitter.CampaignProgress[0].MissionId);

                // The next mission starts with the survivors, on that map's start hexes.
                Assert.True(s.LeaveFinishedMission());
                s.StartMission(0, 1);
                GameController.ExecuteAction(ActionType.SeedRandom, 7);
                var units = s.Room.GetMap().GetAllyUnit("User");
                Assert.Equal(alive.OrderBy(x => x), units.Select(u => u.UniqId).OrderBy(x => x));
                Assert.Equal(1, s.Room.SingleRoomData.MissionId);
                Assert.True(Assets.Logic.LogicBushido.SinglePlayer.CampaignHelper.GetCampaignSaveStruct(0, 1).MissionWasStarted);
                // Play must move past turn 2 of the new mission, which shows that it runs with the
                // carried squad.
                Assert.True(s.RunUntil(() => s.Room.IsGameStarted && s.Room.TurnNo > 2, 500));
                foreach (var e in s.Errors) _out.WriteLine(e);
                Assert.Empty(s.Errors);
            }
        }

        /// <summary>The data's campaign as an event campaign (the kind whose progress is kept), with a script variable.</summary>
        static void MakeEventCampaign(bool withVariable)
        {
            // Edits the loaded game data in place; the entry is read, changed and written back,
            // which keeps the change whether the entry is a value or a reference.
            var list = Assets.Logic.LogicBushido.Data.Game.I.Campaigns.CampaignsList;
            var campaign = list[0];
            campaign.CampaignType = Assets.Logic.LogicBushido.Data.CampaignType.PVEEvent;
            list[0] = campaign;
            if (withVariable)
            {
                var mission = campaign.Missions[0];
                // The same read-change-write-back is done one level down for mission 0's script
                // variables.
                mission.MissionVariable = new System.Collections.Generic.Dictionary<string, string> { ["stage"] = "1" };
                campaign.Missions[0] = mission;
            }
        }

        [Fact]
        public void InterruptedEventMissionIsResumedFromItsSavedRoom()
        {
            // An explicit folder makes the session not own it, so Dispose keeps the saved room for
            // the second session; the finally block deletes it instead.
            var folder = Path.Combine(Path.GetTempPath(), "campaign-tests", Guid.NewGuid().ToString("N"));
            string before;
            int turn;
            using (var s = new CampaignSession(folder))
            {
                MakeEventCampaign(true);
                s.Strategy = Players.Fighter();
                s.StartMission(0, 0);
                GameController.ExecuteAction(ActionType.SeedRandom, 4242);
                // Waiting for an idle view takes the snapshot between animations, when the room's
                // state has settled.
                Assert.True(s.RunUntil(() => s.Room.TurnNo >= 4 && s.View.Idle, 2000));
                turn = s.Room.TurnNo;
                // Snapshot of every unit as id@hex:Toughness/Armor; the resumed room must produce
                // the identical string.
                before = string.Join(";", s.Room.GetMap().GetAllUnits().Select(u => $"{u.UniqId}@{s.Room.GetMap().GetUnitHex(u.UniqId)}:{u.GetGameStat("Toughness")}/{u.GetGameStat("Armor")}"));
                Assert.True(File.Exists(Path.Combine(folder, "SavedData", "SinglePlayerRoom.wbbd")));
                Assert.Empty(s.Errors);
            }
            try
            {
                // The game is started again: the same mission resumes from the saved room.
                using (var s = new CampaignSession(folder))
                {
                    // The campaign data is changed again because the new session runs
                    // Headless.Start once more.
                    MakeEventCampaign(true);
                    s.Strategy = Players.Fighter();
                    s.StartMission(0, 0);
                    // The room loaded from SinglePlayerRoom.wbbd must report Set and resume on the
                    // saved turn.
                    Assert.True(s.Room.Set);
                    Assert.Equal(turn, s.Room.TurnNo);
                    Assert.Equal(before, string.Join(";", s.Room.GetMap().GetAllUnits().Select(u => $"{u.UniqId}@{s.Room.GetMap().GetUnitHex(u.UniqId)}:{u.GetGameStat("Toughness")}/{u.GetGameStat("Armor")}")));
                    // Reseeded after the resume, so play from the restored state is repeatable.
                    GameController.ExecuteAction(ActionType.SeedRandom, 5);
                    // It plays on to the end of the mission; leaving the map drops the saved room.
                    Assert.True(s.RunUntil(() => s.Emitter.CampaignProgress.Count > 0, 3000));
                    Assert.True(s.LeaveFinishedMission());
                    foreach (var e in s.Errors) _out.WriteLine(e);
                    Assert.Empty(s.Errors);
                    // After the mission is left, its saved room file must be gone.
                    Assert.False(File.Exists(Path.Combine(folder, "SavedData", "SinglePlayerRoom.wbbd")));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LosingAnEventMissionOnInsaneWipesTheCampaignProgress()
        {
            using (var s = new CampaignSession())
            {
                MakeEventCampaign(false);
                Assets.Logic.LogicBushido.Data.Game.I.Me.CampaignDificulty = Assets.Logic.LogicBushido.Data.Dificulty.Insane;
                // Progress of an earlier start of the next mission.
                Assets.Logic.LogicBushido.SinglePlayer.CampaignHelper.SaveCampaignSaveStruct(0, 1, new Assets.Logic.LogicBushido.Data.CampaignSaveStruct { Dificulty = Assets.Logic.LogicBushido.Data.Dificulty.Insane });
                Assert.True(File.Exists(Path.Combine(s.Folder, "SavedData", "01.wbbd")));
                s.Strategy = Players.Surrenderer();
                s.StartMission(0, 0);
                GameController.ExecuteAction(ActionType.SeedRandom, 3);
                Assert.Equal(Assets.Logic.LogicBushido.Data.Dificulty.Insane, s.Room.CampaignHelper.CurrentDificulty);
                // The surrender button of an event campaign: the player's units fall, IsAllMyUnitsDead, LoseMission.
                Assert.True(s.RunUntil(() => GameState.Instance.CurrentRoom == null, 200));
                Assert.True(s.Room.IsPlayerSurrender("User"));
                // Exactly one reset and one state removal, both for campaign 0, together with the
                // deleted file and the emptied profile States.
                Assert.Equal(new[] { 0 }, s.Emitter.CampaignResets);
                Assert.Equal(new[] { 0 }, s.Emitter.CampaignStateRemovals);
                Assert.False(File.Exists(Path.Combine(s.Folder, "SavedData", "01.wbbd")));
                Assert.Empty(Assets.Logic.LogicBushido.Data.Game.I.Me.Campaigns[0].States);
                foreach (var e in s.Errors) _out.WriteLine(e);
                Assert.Empty(s.Errors);
            }
        }
    }
}
