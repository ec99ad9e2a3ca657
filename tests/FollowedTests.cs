using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Apple;
using Assets.Scripts.Common;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Assets.Logic.LogicBushido.Data.WarbandData;

namespace Tests
{
    /// <summary>
    /// The followed jobs (screens of scenes that are not written): each screen's handler, reached
    /// as its button reaches it, through the real code under it and the server stand-in.
    /// </summary>
    public class FollowedTests
    {
        /// <summary>Counts a socket's replies of one event (registered after the code's own handler, so it runs once that one has).</summary>
        private sealed class Replies
        {
            private int _count;
            public Replies(Assets.SocketIO.Scripts.SocketIO.SocketIOComponent socket, string ev) => socket.On(ev, _ => _count++);
            public int Count => _count;
        }

        /// <summary>
        /// Job C7: the e-mail account through OldLogginer (the logginer a build picks; LoaderController
        /// starts the Android one): the authorization window opens once the static data is in, the
        /// register button creates the account on the site socket (a second time: AccountExist), the
        /// login button gets the token (an unknown e-mail: AccountNotExist), the token logs in, the
        /// profile loads and the lobby is joined; then Game Center's sign-in, which the stand-in
        /// cannot verify, is refused.
        /// </summary>
        [Fact]
        public void C7_AnEMailAccountIsRegisteredAndLoggedInThroughTheOldLogginerAndGameCenterIsRefused()
        {
            using var server = ServerStandIn.Start();
            using var client = HostClient.Start("Loader");
            Assert.True(client.RunUntil(() => GameState.Instance.Logginer != null, 5));
            Assert.False(SocketConnection.Instance.ConnectionWithServerOpen);
            GameState.Instance.Logginer = new OldLogginer();

            // The authorization window as WindowManager.Load places it (under the manager, kept across the Menu's load).
            var authGo = new GameObject("Authorization");
            authGo.SetActive(false);
            authGo.transform.SetParent(WindowManager.Instance.transform, false);
            var auth = authGo.AddComponent<AuthorizationController>();
            Host.Placeholders.Fill(auth);
            authGo.SetActive(true);

            Assert.True(client.RunUntil(() => auth.LoginPanel.activeSelf && SocketConnection.Instance.SiteSocketConnected), server.Log);
            var created = new Replies(SocketConnection.Instance.SiteSocket, "AccountCreated");
            var exists = new Replies(SocketConnection.Instance.SiteSocket, "AccountExist");

            auth.ShowRegisterPanleButton.onClick.Invoke();
            Assert.True(auth.RegisterPanel.activeSelf);
            auth.RegisterEmailField.text = "Player.One@example.com";
            auth.RegisterPasswordField.text = "secret42";
            auth.RegisterConfirmPasswordField.text = "secret42";
            auth.LicenseAgreementToggle.isOn = true;
            auth.OnRegisterButtonClick();
            Assert.True(client.RunUntil(() => created.Count == 1), server.Log);
            var account = server.Accounts().Properties().Single().Value;
            Assert.Equal("player.one@example.com", (string)account["email"]);
            Assert.DoesNotContain("secret42", server.Accounts().ToString());
            auth.OnRegisterButtonClick();
            Assert.True(client.RunUntil(() => exists.Count == 1), server.Log);
            Assert.NotEqual(string.Empty, auth.RegisterEmailFieldDescription.text);
            Assert.Single(server.Accounts().Properties());

            // The notice's close button leads back to the login panel.
            WindowController.I.CloseButton.onClick.Invoke();
            Assert.True(auth.LoginPanel.activeSelf);
            Assert.False(auth.RegisterPanel.activeSelf);

            var notExist = new Replies(ServiceState.Instance.Socket, "AccountNotExist");
            auth.LoginEmailField.text = "nobody@example.com";
            auth.LoginPasswordField.text = "secret42";
            auth.OnLoginButtonClick();
            Assert.True(client.RunUntil(() => notExist.Count == 1), server.Log);
            Assert.NotEqual(string.Empty, auth.LoginEmailFieldDescription.text);
            Assert.False(PlayerPrefs.HasKey("token"));

            auth.LoginEmailField.text = "player.one@example.com";
            auth.OnLoginButtonClick();
            // The profile loaded, the lobby joined, and the logginer's next call opened the menu (the
            // menu's card list, which would let it finish, is not in the host's Menu scene).
            Assert.True(client.RunUntil(() => GameState.Instance.AllDataReady && MenuController.I != null && MenuController.I.LobbyRoot.activeSelf), server.Log);
            account = server.Accounts().Properties().Single().Value;
            Assert.Equal((string)account["userId"], Game.I.Me.UserId);
            Assert.Equal((string)account["token"], PlayerPrefs.GetString("token"));
            Assert.Equal((string)account["token"], GameState.Instance.Token);
            Assert.True(SocketCloud.ConnectedToLobby);
            // PlayerData's handler ran to its end (with no device login saved).
            Assert.IsType<Assets.Scripts.DevToDevAnalitics.DevToDevStatistics>(Service.Instance.CrossStatistics);
            Assert.Equal(((Newtonsoft.Json.Linq.JObject)account["profile"]["Army"]["PlayerUnits"]).Count, Game.I.Me.Army.PlayerUnits.Count);

            // Game Center's callback with a signature: the stand-in cannot verify it and refuses; no login, nothing bound.
            var failed = new Replies(ServiceState.Instance.Socket, "GCVerificationFailed");
            int playerData = Regex.Matches(server.Log, "-> PlayerData").Count;
            iOSTools.OnSuccess("https://example.com/key.cer", 1700000000000, "c2lnbmF0dXJl", "c2FsdA==", "G:1234567", "alias", "bundle");
            Assert.True(client.RunUntil(() => failed.Count == 1), server.Log);
            Assert.Contains("LogInByGameCenter refused", server.Log);
            Assert.Equal(playerData, Regex.Matches(server.Log, "-> PlayerData").Count);
            Assert.Single(server.Accounts().Properties());
            Assert.Equal((string)account["userId"], Game.I.Me.UserId);
            Assert.NotEqual("G:1234567", (string)server.Accounts()[Game.I.Me.UserId]["profile"]["GameCenterPlayerId"]);
        }

        /// <summary>
        /// Job C5: the battle screen against another client (a host process that presses play after this
        /// one, so this client is the room's first player). The other plays the profile's archer and
        /// swordsman; this one saves a warband of the spearman (3 more agility in the profile, so it
        /// reaches the other line) and the archer, so both its units act first. The spearman
        /// double-clicks a hex next to the enemy swordsman (the move), then that swordsman (the strike);
        /// the archer presses an emotion of the bar and sends it to itself (as HexCursorController's
        /// click does), drags a confusion card from the hand and clicks the enemy archer twice (its
        /// target), then double-clicks that archer (the shot). The clicks reach the map's click handlers
        /// as the input does. Each action is relayed and the other client confirms it with the same room
        /// hash (the emotion is shown there before the next action), and neither client logs an exception.
        /// </summary>
        [Fact]
        public void C5_TheBattleMapTakesAMoveAStrikeAnEmotionACardAndAShotAndTheOtherClientFollows()
        {
            var data = BattleLogs.DataFolder();
            var profile = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(data, "PlayerData.json")));
            var warband = profile["Data"]["Warbands"]["Items"][0];
            warband["UniqId"] = Newtonsoft.Json.Linq.JArray.Parse("[{'Position':4,'UniqId':'unit3'},{'Position':1,'UniqId':'unit1'}]");
            warband["Cards"] = new Newtonsoft.Json.Linq.JArray("card1", "card5", "card6", "card7", "card8");
            profile["Data"]["Army"]["PlayerUnits"]["unit2"]["UnitExtraStats"]["Agility"] = 3;
            File.WriteAllText(Path.Combine(data, "PlayerData.json"), profile.ToString());
            try
            {
                using var server = ServerStandIn.Start(data);
                using var a = HostClient.Start("Loader");
                Assert.True(a.RunUntil(() => GameState.Instance.AllDataReady && MainMenuController.I != null), server.Log);
                a.RunUntil(() => false, 0.2);
                string me = Game.I.Me.UserId;
                var army = Game.I.Me.Army.PlayerUnits.Values;
                GameState.Instance.Emiter.SaveWarbandUnits(WarbandType.Skirmish, new List<WarbandUnit>
                {
                    new WarbandUnit { Position = 3, UniqId = army.Single(u => u.UnitCode == "spearman2").UniqId },
                    new WarbandUnit { Position = 4, UniqId = army.Single(u => u.UnitCode == "archer5").UniqId },
                });
                Assert.True(a.RunUntil(() => server.Log.Contains("-> OnSaveWarbandUnits")), server.Log);
                MainMenuController.I.OnPlayClick((int)BattleType.Skirmish);
                Assert.True(a.RunUntil(() => server.Log.Contains("<- FindGame"), 10), server.Log);
                using var b = HostProcess.Start("Loader", "--play", "0");
                Assert.True(a.RunUntil(() => CardController.I != null && CardController.I.Timer.TimeLeft > 0, 60), server.Log + b.Output);
                string other = Room.GetAnotherUserId(me);
                CardController.I.ReRoll();
                Assert.True(a.RunUntil(() => Room.AllReady && Room.TurnNo == 1 && Room.IsMyTurn() && Played(), 60), server.Log + b.Output);
                var spearman = Room.GetSelectedUnit;
                Assert.Equal("spearman2", spearman.UnitCode);
                var swordsman = Map.GetEnemyLiveUnits().Single(u => u.UnitCode == "swordsman1");
                var enemy = Map.GetEnemyLiveUnits().Single(u => u.UnitCode == "archer5");

                var to = Room.GetAvailableMoveHexes().Where(h => !Map.IsUnitOnHex(h) && MapData.GetDistanceBetweenHex(h, Map.GetUnitHex(swordsman.UniqId)) == 1)
                    .OrderBy(h => MapData.GetDistanceBetweenHex(h, Map.GetUnitHex(spearman.UniqId))).First();
                Click(Map.GetUnitHex(spearman.UniqId));
                Click(to);
                Click(to);
                PvpTests.Logged(a, server, $@"action {(int)ActionType.UnitMove} \S+ confirmed by {other}: .*\(same\)");
                Assert.Equal(to, Map.GetUnitHex(spearman.UniqId));
                Assert.True(a.RunUntil(Played), server.Log);
                Click(Map.GetUnitHex(swordsman.UniqId));
                Click(Map.GetUnitHex(swordsman.UniqId));
                PvpTests.Logged(a, server, $@"action {(int)ActionType.UnitKick} \S+ confirmed by {other}: .*\(same\)");

                Assert.True(a.RunUntil(() => Room.IsMyTurn() && Room.GetSelectedUnit.UnitCode == "archer5" && Played()), server.Log + b.Output);
                var archer = Room.GetSelectedUnit;
                var emotion = EmotionsController.Instance.VerticalLayoutRoot.GetChild(0).GetComponent<OneEmotionController>();
                emotion.OnEmotionClick();
                Assert.True(EmotionsController.Instance.CanTarget);
                EmotionsController.Instance.SendEmote(archer.UniqId);
                Assert.Equal(emotion.Emotion.Dialogs[0].GetLocalizationString(), AnimationViewController.I.GetUnitAnimator(archer.UniqId).EmotionRoot.GetChildByName("EmotionText").GetComponent<Text>().text);
                Assert.True(a.RunUntil(() => server.Log.Contains("-> Emote")), server.Log);

                int confusions = Room.GetMyHand().Count(c => c.StaticId == "confusion");
                var card = Enumerable.Range(0, CardController.I.transform.childCount).Select(i => CardController.I.transform.GetChild(i).GetComponent<OneCardController>())
                    .First(c => c != null && c.enabled && c.CardView.GetCardCode() == "confusion");
                card.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { delta = new Vector2(0, 10) });
                Click(Map.GetUnitHex(enemy.UniqId));
                Click(Map.GetUnitHex(enemy.UniqId));
                PvpTests.Logged(a, server, $@"action {(int)ActionType.UseCard} \S+ confirmed by {other}: .*\(same\)");
                Assert.Equal(confusions - 1, Room.GetMyHand().Count(c => c.StaticId == "confusion"));

                Assert.True(a.RunUntil(Played), server.Log);
                Click(Map.GetUnitHex(enemy.UniqId));
                Click(Map.GetUnitHex(enemy.UniqId));
                PvpTests.Logged(a, server, $@"action {(int)ActionType.UnitShoot} \S+ confirmed by {other}: .*\(same\)");
                // The shot's animations, here and (a little later) on the other client.
                Assert.True(a.RunUntil(Played), server.Log);
                a.RunUntil(() => false, 1);
                Assert.Empty(a.Log.Exceptions);
                Assert.DoesNotContain("Exception", b.Output);
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        /// <summary>The room and its map as they are now (a click on an enemy puts a copy of the room in place).</summary>
        private static RoomBushido Room => GameState.Instance.CurrentRoom;

        private static MapData Map => GameState.Instance.DynamycMap;

        /// <summary>The view has played every queued animation and no longer blocks control.</summary>
        internal static bool Played() => ViewController.ViewState != ViewState.BlockControl && AnimationViewController.I != null && AnimationViewController.I.IsAllAnimationComplete();

        /// <summary>A left click on the hex, as each of the battle map's click handlers gets it from the input.</summary>
        internal static void Click(Hex hex)
        {
            var screen = MapViewHelper.I.UiCam.WorldToScreenPoint(MapViewHelper.HexToWorld(hex));
            var onLeftClick = typeof(GameMapEventHolder).GetMethod("OnLeftClick", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (var handler in new GameMapEventHolder[] { MapViewController.I, GameObject.Find("UserOnMap").GetComponent<UserOnMapEventCreator>(), AbilityTargetSelector.I })
                onLeftClick.Invoke(handler, new object[] { screen });
        }

        /// <summary>
        /// Job C6: the campaign screen (CampaignController, as the Menu scene holds it) of a logged-in
        /// client: the campaign's scroll opens on its card's button, and the mission's start (where
        /// the mission button's walk ends) builds the single-player room from the campaign's mission
        /// and starts it in the Game scene, the computer's side with it.
        /// </summary>
        [Fact]
        public void C6_TheCampaignScreenStartsAMissionAgainstTheComputer()
        {
            using var server = ServerStandIn.Start();
            using var client = HostClient.Start("Loader");
            Assert.True(client.RunUntil(() => GameState.Instance.AllDataReady && MenuController.I != null && MenuController.I.LobbyRoot.activeSelf), server.Log);
            var cc = CampaignScreen();
            var campaign = Game.I.Campaigns.CampaignsList[0];
            cc.ShowCampaignScroll(campaign.CampaignId);
            Assert.Equal(campaign.CampaignId, cc.SelectedCampaignId);
            Assert.Equal(campaign.CampaignId, PlayerPrefs.GetInt("OpenedCampaignId"));

            cc.StartMission(0);
            Assert.True(GameState.Instance.IsSinglePlayer);
            var room = Assert.IsType<Assets.Logic.LogicBushido.Data.Rooms.SinglePlayerRoom>(GameState.Instance.CurrentRoom);
            Assert.Equal(campaign.CampaignId, room.CampaignHelper.CampaignId);
            Assert.Equal(0, room.CampaignHelper.MissionId);
            // Both sides of the mission stand on its map.
            Assert.False(room.AllMyUnitsDead());
            Assert.False(room.PlayerKillAllUnitsAI());
            Assert.NotNull(GameObject.Find("SkyNet"));
            // The battle scene loads (the rest of its start is not followed here).
            Assert.True(client.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game"), server.Log);
        }

        /// <summary>The Menu scene's campaign screen, its inspector references as CampaignHost gives them.</summary>
        private static Assets.Scripts.Controllers.UI.Campaign.CampaignController CampaignScreen()
        {
            var go = new GameObject("CampaignController");
            go.SetActive(false);
            var cc = go.AddComponent<Assets.Scripts.Controllers.UI.Campaign.CampaignController>();
            cc.ChangeDiferentButtons = new System.Collections.Generic.List<GameObject> { new GameObject("Easy"), new GameObject("Normal"), new GameObject("Hard"), new GameObject("Insane") };
            cc.CampaignViewer = go.AddComponent<Animator>();
            Host.Placeholders.Fill(cc);
            go.SetActive(true);
            return cc;
        }
    }
}
