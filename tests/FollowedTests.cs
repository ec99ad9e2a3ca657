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
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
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
        /// The e-mail account through OldLogginer (the logginer a build picks; LoaderController
        /// starts the Android one): the authorization window opens once the static data is in, the
        /// register button creates the account on the site socket (a second time: AccountExist), the
        /// login button gets the token (an unknown e-mail: AccountNotExist), the token logs in, the
        /// profile loads and the lobby is joined; then Game Center's sign-in, which the stand-in
        /// cannot verify, is refused.
        /// </summary>
        [Fact]
        public void AnEMailAccountIsRegisteredAndLoggedInThroughTheOldLogginerAndGameCenterIsRefused()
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
        /// The battle screen against another client (a host process that presses play after this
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
        public void TheBattleMapTakesAMoveAStrikeAnEmotionACardAndAShotAndTheOtherClientFollows()
        {
            using var server = ServerStandIn.Start(profile =>
            {
                var warband = profile["Data"]["Warbands"]["Items"][0];
                warband["UniqId"] = JArray.Parse("[{'Position':4,'UniqId':'unit3'},{'Position':1,'UniqId':'unit1'}]");
                warband["Cards"] = new JArray("card1", "card5", "card6", "card7", "card8");
                profile["Data"]["Army"]["PlayerUnits"]["unit2"]["UnitExtraStats"]["Agility"] = 3;
            });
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
            using var b = FirstTurnAgainstAnotherClient(a, server);
            string other = Room.GetAnotherUserId(me);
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
            // A click on the turn queue's first unit, as the pointer's click reaches its cell when the mouse button is released:
            // the left button's doesn't open the unit's info panel, the right button's does; its close button closes it.
            var queued = Assets.Scripts.Controllers.TimeLineController.Instance.TimeLineRoot.GetChild(0).GetComponent<TimeLineUnitInfo>();
            var cell = queued.GetComponent<IPointerClickHandler>();
            Input.Press(KeyCode.Mouse0);
            Assert.True(a.RunUntil(() => Input.GetMouseButtonUp(0), 1));
            cell.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
            Assert.False(CharInfoController.I.CharInfoBackground.activeSelf);
            Input.Press(KeyCode.Mouse1);
            Assert.True(a.RunUntil(() => Input.GetMouseButtonUp(1), 1));
            cell.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Right });
            Assert.True(CharInfoController.I.CharInfoBackground.activeSelf);
            Assert.Equal(queued.Health.text, CharInfoController.I._currentUnit.GetGameStat("Toughness").ToString());
            a.RunUntil(() => false, 0.2);
            CharInfoController.I.gameObject.GetChildByName("CloseButton").GetComponent<Button>().onClick.Invoke();
            Assert.False(CharInfoController.I.CharInfoBackground.activeSelf);
            a.RunUntil(() => false, 1);
            Assert.Empty(a.Log.Exceptions);
            Assert.DoesNotContain("Exception", b.Output);
        }

        /// <summary>
        /// Presses play for a skirmish (unless this client already searches a battle, as the arena
        /// button has it do), then starts another client (a host process with --play and the same
        /// battle type) that presses it after, so this one is the room's first player; keeps the dealt
        /// hand and runs until this client's first turn has begun. The other client is returned, to be
        /// disposed by the caller.
        /// </summary>
        internal static HostProcess FirstTurnAgainstAnotherClient(HostClient a, ServerStandIn server, BattleType type = BattleType.Skirmish)
        {
            if (GameState.Instance.State != GameState.States.SearchApponent) MainMenuController.I.OnPlayClick((int)type);
            Assert.True(a.RunUntil(() => server.Log.Contains("<- FindGame"), 10), server.Log);
            var b = HostProcess.Start("Loader", "--play", ((int)type).ToString());
            try
            {
                Assert.True(a.RunUntil(() => CardController.I != null && CardController.I.Timer.TimeLeft > 0, 60), server.Log + b.Output);
                CardController.I.ReRoll();
                Assert.True(a.RunUntil(() => Room.AllReady && Room.TurnNo == 1 && Room.IsMyTurn() && Played(), 60), server.Log + b.Output);
                return b;
            }
            catch
            {
                b.Dispose();
                throw;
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
        /// A logged-in client opens the campaign's scroll by its flag's button on the menu's map
        /// (the campaign's card there), the scroll's animation drops in the first mission's marker, and a
        /// click on it walks the figure there and starts the mission: the single-player room from the
        /// campaign's mission, the computer's side with it, in the Game scene. The mission's cut scene is
        /// skipped by its button and the tutorial window its script opens is closed by a click; the player
        /// plays it through the map's click handlers (and the end turn button) against the computer until
        /// it is won; the server keeps the mission as passed and grants its reward, a unit and a card, each
        /// shown in the reward window until its receive button; the battle leaves for the menu, whose
        /// campaign screen reopens the scroll with the next mission's marker. A locked campaign's flag then
        /// shows its warning, and the marker starts the next mission of the scroll's campaign, not the
        /// locked one's; nothing logs an exception.
        /// </summary>
        [Fact]
        public void ACampaignMissionIsStartedFromTheMenuWonAgainstTheComputerAndKeptInTheProgress()
        {
            using var server = CampaignsServer(mission =>
            {
                // The mission plays a cut scene, and its script opens a tutorial window on the player's first unit before the first round.
                mission["CutScene"] = JObject.FromObject(new { AnimationName = "intro", Texts = new[] { new { Duration = 1, Text = "intro_text", AddX = 0, AddY = 0 } } });
                var tutorial = new { Param1 = TutorialWindowType.Unit, Param2 = "PlayerUnit0", Param3 = "tutorial_text", Param4 = "" };
                ((JArray)mission["Actions"]["start"]).AddFirst(JObject.FromObject(new { actionType = CampaignData.CampainActionType.OpenTutorialWindow, Data = tutorial }));
            });
            using var client = HostClient.Start("Loader");
            var campaign = StartFirstMission(client, server);
            var room = Assert.IsType<SinglePlayerRoom>(Room);
            Assert.Equal((campaign, 0), (room.CampaignHelper.CampaignId, room.CampaignHelper.MissionId));
            Assert.NotNull(GameObject.Find("SkyNet"));
            var units = Game.I.Me.Army.PlayerUnits.Keys.ToList();
            var cards = Game.I.Me.Army.PlayerCards.Keys.ToList();

            // The cut scene plays before the round; its skip button hides it.
            Assert.True(client.RunUntil(() => CutSceneController.I.IsActive), server.Log);
            CutSceneController.I.gameObject.GetChildByName("SkipButton").GetComponent<Button>().onClick.Invoke();
            Assert.False(CutSceneController.I.gameObject.activeSelf);
            // The script's tutorial window holds the round until a click anywhere closes it.
            Assert.True(client.RunUntil(() => Object.FindObjectOfType<TutorialWindowController>() is TutorialWindowController t && t.IsActive), server.Log);
            Input.Press(KeyCode.Mouse0);
            Assert.True(client.RunUntil(() => Object.FindObjectOfType<TutorialWindowController>() == null), server.Log);

            var acted = new Dictionary<int, int>();
            Assert.True(client.RunUntil(() =>
            {
                if (Room != null && Room.IsGameStarted && !Room.BattleFinished && Room.IsMyTurn() && Played()) Act(acted);
                return server.Log.Contains("-> CampaignProgressSaved");
            }, 240), server.Log);
            Assert.True(Map.GetEnemyLiveUnits().Count == 0 && Map.GetAllyUnit(GameState.Instance.MyId).Any(u => u.IsLive));
            // The mission completes a daily quest: its window holds the way back until it is closed.
            Assert.True(client.RunUntil(() => DailyQuestCompleteWindowController.Instance != null && DailyQuestCompleteWindowController.Instance.gameObject.activeSelf), server.Log);
            DailyQuestCompleteWindowController.Instance.CloseButton.onClick.Invoke();
            // The first pass's reward (data/CampaignRewards.json): the unit, then the card, each in the reward window until its receive button.
            foreach (var name in new[] { Game.I.Config.Units["archer5"].Name, Game.I.Config.Cards["confusion"].GetNameCode() })
            {
                Assert.True(client.RunUntil(() => CampaignRewardWindowController.Instance is CampaignRewardWindowController w && w.IsActive && !w.IsPressedHide && w.RewardName.text == name.GetLocalizationString()), server.Log);
                CampaignRewardWindowController.Instance.gameObject.GetChildByName("RecieveButton").GetComponent<Button>().onClick.Invoke();
            }
            Assert.True(client.RunUntil(BackInTheMenu), server.Log);
            Assert.Equal(new[] { 0 }, Game.I.Me.Campaigns.Single(c => c.CampaignId == campaign).PassedMission);
            var profile = server.Accounts().Properties().Single().Value["profile"];
            Assert.Equal(new[] { 0 }, profile["Campaigns"][0]["PassedMission"].ToObject<int[]>());
            var unit = Game.I.Me.Army.PlayerUnits.Keys.Except(units).Single();
            Assert.Equal("archer5", (string)profile["Army"]["PlayerUnits"][unit]["UnitCode"]);
            var card = Game.I.Me.Army.PlayerCards.Keys.Except(cards).Single();
            Assert.Equal("confusion", (string)profile["Army"]["PlayerCards"][card]);
            // The scroll is open again, the figure on the passed mission and the flag on the next one.
            var missions = Game.I.Campaigns.CampaignsList[0].Missions;
            Assert.Equal(campaign, CampaignController.I.SelectedCampaignId);
            Assert.True(client.RunUntil(() => Marker() != null && Marker().transform.localPosition.x == missions[1].CoordsOnDeck.x), server.Log);
            Assert.True(CampaignController.I.Unit.gameObject.activeSelf);
            Assert.Equal(missions[0].CoordsOnDeck.x, CampaignController.I.Unit.localPosition.x);
            Assert.Null(GameObject.Find("SkyNet"));

            // The locked campaign's flag shows its warning (it needs an arena entry); the scroll's marker then starts this campaign's next mission.
            GameObject.Find("Flag1").GetComponent<Button>().onClick.Invoke();
            Assert.True(client.RunUntil(() => WindowController.I.Window.activeInHierarchy), server.Log);
            WindowController.I.CloseButton.onClick.Invoke();
            Marker().GetComponent<Button>().onClick.Invoke();
            Assert.True(client.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game" && !LoaderController.I.IsShow), server.Log);
            room = Assert.IsType<SinglePlayerRoom>(Room);
            Assert.Equal((campaign, 1), (room.CampaignHelper.CampaignId, room.CampaignHelper.MissionId));
            Assert.Empty(client.Log.Exceptions);
        }

        /// <summary>
        /// An event's mission interrupted (the client stopped while its room is saved, then started again
        /// on the same device) brings up the saved-mission prompt at its marker, whose surrender closes it
        /// and drops the saved room; then a mission left by the surrender button of the battle's menu ends
        /// in the menu. The campaigns' progress stays as it was (nothing saved on the client or the
        /// server), and nothing logs an exception.
        /// </summary>
        [Fact]
        public void ASurrenderedMissionEndsInTheMenuWithNoProgress()
        {
            using var server = CampaignsServer();
            var folder = Path.Combine(Path.GetTempPath(), "client-" + System.Guid.NewGuid().ToString("N"));
            try
            {
                var savedRoom = Path.Combine(folder, "SavedData", "SinglePlayerRoom.wbbd");
                // The event's first mission, started from its marker; its room is saved as it is played (its script has a variable).
                using (var first = HostClient.Start("Loader", folder))
                {
                    Assert.True(first.RunUntil(() => GameState.Instance.AllDataReady && CampaignController.I != null && !LoaderController.I.IsShow), server.Log);
                    GameObject.Find("Flag2").GetComponent<Button>().onClick.Invoke();
                    Assert.True(first.RunUntil(() => Marker() != null), server.Log);
                    Marker().GetComponent<Button>().onClick.Invoke();
                    Assert.True(first.RunUntil(() => Room != null && Room.IsGameStarted && Room.IsMyTurn() && Played()), server.Log);
                    Assert.True(File.Exists(savedRoom));
                    Assert.Empty(first.Log.Exceptions);
                }
                using var client = HostClient.Start("Loader", folder);
                // The menu reopens the event's scroll; its marker asks whether to play the saved mission on.
                Assert.True(client.RunUntil(() => GameState.Instance.AllDataReady && CampaignController.I != null && !LoaderController.I.IsShow && Marker() != null), server.Log);
                Marker().GetComponent<Button>().onClick.Invoke();
                var prompt = ConfirmationWindowController.Instance;
                Assert.True(prompt.IsActive);
                prompt.Cancel.onClick.Invoke();
                Assert.True(client.RunUntil(() => prompt == null || !prompt.gameObject.activeSelf), server.Log);
                Assert.False(File.Exists(savedRoom));
                Assert.Null(Room);
                Assert.Empty(Game.I.Me.Campaigns.Single(c => c.CampaignId == 2).PassedMission);
                Assert.DoesNotContain("SaveCampaign", server.Log);
                Assert.Empty(client.Log.Exceptions);

                CloseScroll(client, server);
                int campaign = StartFirstMission(client, server);
                Assert.True(client.RunUntil(() => Room != null && Room.IsGameStarted && Room.IsMyTurn() && Played()), server.Log);
                Object.FindObjectOfType<GameHUDController>().OnSurrendButtonClick();
                Assert.True(client.RunUntil(BackInTheMenu), server.Log);
                Assert.Empty(Game.I.Me.Campaigns.Single(c => c.CampaignId == campaign).PassedMission);
                Assert.DoesNotContain("SaveCampaignProgress", server.Log);
                Assert.Empty(server.Accounts().Properties().Single().Value["profile"]["Campaigns"][0]["PassedMission"]);
                Assert.Null(GameObject.Find("SkyNet"));
                Assert.Empty(client.Log.Exceptions);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// An event whose first mission is passed is reset from its scroll (the reset button, confirmed):
        /// the server empties its progress, and the open scroll shows no mission passed (the marker on the
        /// first mission, no figure, coins 0); its marker starts the first mission; nothing logs an exception.
        /// </summary>
        [Fact]
        public void AnEventResetFromItsScrollShowsNoMissionPassed()
        {
            using var server = CampaignsServer();
            using var client = HostClient.Start("Loader");
            Assert.True(client.RunUntil(() => GameState.Instance.AllDataReady && CampaignController.I != null && !LoaderController.I.IsShow), server.Log);
            var missions = Game.I.Campaigns.CampaignsList[3].Missions;
            GameObject.Find("Flag3").GetComponent<Button>().onClick.Invoke();
            Assert.True(client.RunUntil(() => Marker() != null), server.Log);
            Assert.Equal(missions[1].CoordsOnDeck.x, Marker().transform.localPosition.x);
            CampaignController.I.RefreshCampaignButton.GetComponent<Button>().onClick.Invoke();
            ConfirmationWindowController.Instance.Confirm.onClick.Invoke();
            Assert.True(client.RunUntil(() => !server.Accounts().Properties().Single().Value["profile"]["Campaigns"][2]["PassedMission"].Any()), server.Log);

            Assert.Equal(missions[0].CoordsOnDeck.x, Marker().transform.localPosition.x);
            Assert.False(CampaignController.I.Unit.gameObject.activeSelf);
            Assert.Equal("0", CampaignController.I.CoinsCount.text);
            // The event's warband button, shown again, opens the Collection screen with the PVE warband chosen.
            Assert.True(CampaignController.I.OpenWarbandButton.activeSelf);
            CampaignController.I.OpenWarbandButton.GetComponent<Button>().onClick.Invoke();
            Assert.True(client.RunUntil(() => MainMenuController.I.CurrentScreen == MainMenuController.MenuScreenE.Collection), server.Log);
            Assert.Equal(WarbandType.Campaign, Assets.Scripts.Controllers.UI.Lobby.LobbyController.I.SelectedWarbandType);
            Marker().GetComponent<Button>().onClick.Invoke();
            Assert.True(client.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game" && !LoaderController.I.IsShow), server.Log);
            var helper = Assert.IsType<SinglePlayerRoom>(Room).CampaignHelper;
            Assert.Equal((3, 0), (helper.CampaignId, helper.MissionId));
            Assert.Empty(client.Log.Exceptions);
        }

        /// <summary>
        /// The server stand-in on a copy of data/ with three more campaigns, copies of the first: 1 locked
        /// until the player has an arena entry, 2 and 3 events that the profile owns (2 with a script
        /// variable, so its room is saved while it is played; 3 with its first mission passed); the first
        /// campaign's first mission edited, if an edit is given.
        /// </summary>
        private static ServerStandIn CampaignsServer(System.Action<JToken> firstMission = null) => ServerStandIn.Start(player =>
        {
            var campaigns = (JArray)player["Data"]["Campaigns"];
            campaigns.Add(new JObject { ["CampaignId"] = 2, ["PassedMission"] = new JArray(), ["PassedDificulty"] = new JArray(), ["States"] = new JObject() });
            campaigns.Add(new JObject { ["CampaignId"] = 3, ["PassedMission"] = new JArray(0), ["PassedDificulty"] = new JArray(), ["States"] = new JObject { ["0"] = new JObject { ["Coins"] = 3 } } });
        }, staticData: data =>
        {
            var list = (JArray)data["Campaigns"]["CampaignsList"];
            for (int id = 1; id <= 3; id++)
            {
                var copy = list[0].DeepClone();
                copy["CampaignId"] = id;
                copy["CampaignType"] = (int)(id == 1 ? CampaignType.Normal : CampaignType.PVEEvent);
                if (id == 1) copy["Restrictions"] = JArray.FromObject(new[] { new { Type = (int)UiCondition.ConditionType.HasArena, Data = (object)null } });
                list.Add(copy);
            }
            list[2]["Missions"][0]["MissionVariable"] = new JObject { ["stage"] = "1" };
            firstMission?.Invoke(list[0]["Missions"][0]);
        });

        /// <summary>Logs in, opens the first campaign's scroll by its flag and clicks the first mission's marker; the mission's battle is loaded.</summary>
        private static int StartFirstMission(HostClient client, ServerStandIn server)
        {
            Assert.True(client.RunUntil(() => GameState.Instance.AllDataReady && CampaignController.I != null && !LoaderController.I.IsShow), server.Log);
            int campaign = Game.I.Campaigns.CampaignsList[0].CampaignId;
            GameObject.Find("Flag" + campaign).GetComponent<Button>().onClick.Invoke();
            Assert.Equal(campaign, PlayerPrefs.GetInt("OpenedCampaignId"));
            Assert.True(client.RunUntil(() => Marker() != null), server.Log);
            Marker().GetComponent<Button>().onClick.Invoke();
            Assert.True(GameState.Instance.IsSinglePlayer);
            Assert.True(client.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game" && !LoaderController.I.IsShow), server.Log);
            return campaign;
        }

        /// <summary>Closes the open scroll by its close button and runs until it is put away (the frame after its animator's).</summary>
        private static void CloseScroll(HostClient client, ServerStandIn server)
        {
            CampaignController.I.CloseButtonCanvasGroup.GetComponent<Button>().onClick.Invoke();
            Assert.True(client.RunUntil(() => !CampaignController.I.CampaignViewer.GetBool("isShow")), server.Log);
            FrameRunner.Step();
        }

        /// <summary>The next mission's marker on the campaign's scroll (the copy of the campaign's flag that InitMissions places).</summary>
        private static GameObject Marker()
        {
            var layer = CampaignController.I.DynamicObjectsCanvasGroup.transform;
            return Enumerable.Range(0, layer.childCount).Select(i => layer.GetChild(i).gameObject).LastOrDefault(g => g.activeSelf && g.name.StartsWith("Flag"));
        }

        /// <summary>The menu is up again (its main menu started, the loader hidden) and the room left.</summary>
        private static bool BackInTheMenu() => GameState.Instance.CurrentRoom == null && CampaignController.I != null && !LoaderController.I.IsShow
            && MainMenuController.I != null && MainMenuController.I.CurrentScreen == MainMenuController.MenuScreenE.Main;

        /// <summary>
        /// One step of the player's turn, by the map's clicks: shoot an enemy if it can, else walk into the
        /// nearest enemy it reaches (a strike), else walk towards them; after three steps (or when no
        /// step is left) the end turn button.
        /// </summary>
        private static void Act(Dictionary<int, int> acted)
        {
            acted.TryGetValue(Room.TurnNo, out int n);
            acted[Room.TurnNo] = n + 1;
            var unit = Room.GetSelectedUnit;
            var from = Map.GetUnitHex(unit.UniqId);
            var enemies = Map.GetEnemyLiveUnits().Select(e => Map.GetUnitHex(e.UniqId)).OrderBy(h => MapData.GetDistanceBetweenHex(h, from)).ToList();
            var moves = Room.GetAvailableMoveHexes();
            Hex target = null;
            if (n < 3 && unit.IsRange && !unit.HasEnemyInControlZone() && unit.GetGameStat("Agility") > 0) target = enemies.FirstOrDefault();
            if (n < 3 && target == null) target = enemies.FirstOrDefault(h => MapData.GetDistanceBetweenHex(h, from) == 1 || moves.Contains(h));
            if (n == 0 && target == null && moves.Count > 0) target = moves.OrderBy(h => enemies.Min(e => MapData.GetDistanceBetweenHex(h, e))).First();
            if (target == null)
            {
                EndTurnTimer.I.StartNewRoundButton();
                return;
            }
            Click(from);
            Click(target);
            Click(target);
        }
    }
}
