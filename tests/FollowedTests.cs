using System.Linq;
using System.Text.RegularExpressions;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Apple;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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

        /// <summary>The message window (WindowController) as its prefab gives it: a window with its title, message and close button.</summary>
        private static WindowController MessageWindow()
        {
            var go = new GameObject("WindowController");
            go.SetActive(false);
            var wc = go.AddComponent<WindowController>();
            var parent = new GameObject("WindowParent");
            parent.transform.SetParent(go.transform);
            wc.Window = new GameObject("Window");
            wc.Window.transform.SetParent(parent.transform);
            new GameObject("CloseButton").AddComponent<Button>().transform.SetParent(wc.Window.transform);
            new GameObject("TitleText").AddComponent<Text>().transform.SetParent(wc.Window.transform);
            new GameObject("MessageText").AddComponent<Text>().transform.SetParent(wc.Window.transform);
            wc.WindowClickBlocker = new GameObject("Blocker").AddComponent<Button>();
            wc.WindowClickBlocker.transform.SetParent(go.transform);
            wc.WindowClickBlocker.gameObject.AddComponent<Image>();
            Host.Placeholders.Fill(wc);
            Object.DontDestroyOnLoad(go);
            go.SetActive(true);
            return wc;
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
            MessageWindow();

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
        /// Job C5: a battle against another client (a host process that presses play after this one,
        /// so this client is the room's first player and its unit acts first). On its turn the battle
        /// screen's skip button (EndTurnTimer, as InitNewRoundTimer set it up) sends SkipTurn through the
        /// client's own SocketActionSender: the rules pass the turn on here at once, the stand-in
        /// relays the action and the other client confirms it with the same room hash.
        /// </summary>
        [Fact]
        public void C5_TheBattleScreensSkipButtonPassesTheTurnThroughTheRulesAndTheOtherClientFollows()
        {
            using var server = ServerStandIn.Start();
            using var a = HostClient.Start("Loader");
            Assert.True(a.RunUntil(() => GameState.Instance.AllDataReady && MainMenuController.I != null), server.Log);
            a.RunUntil(() => false, 0.2);
            string me = Game.I.Me.UserId;
            MainMenuController.I.OnPlayClick((int)BattleType.Skirmish);
            Assert.True(a.RunUntil(() => server.Log.Contains("<- FindGame"), 10), server.Log);
            using var b = HostProcess.Start("Loader", "--play", "0");

            // Both join; this client keeps its dealt hand in the card exchange.
            Assert.True(a.RunUntil(() => CardController.I != null && CardController.I.Timer.TimeLeft > 0, 60), server.Log + b.Output);
            var room = GameState.Instance.CurrentRoom;
            string other = room.GetAnotherUserId(me);
            Assert.Contains($"room {room.GetRoomUniqId()}: created for {me} and {other}", server.Log);
            CardController.I.ReRoll();
            // The first turn, this client's, has reached the battle screen: InitNewRoundTimer shows the
            // end-turn button as the player's and sets up the skip button.
            Assert.True(a.RunUntil(() => room.AllReady && room.TurnNo == 1 && room.IsMyTurn()
                && EndTurnTimer.I.BackEndButton.sprite == EndTurnTimer.I.EndTurnNormal, 60), server.Log + b.Output);
            Assert.True(EndTurnTimer.I.SkipTurnButton.interactable);
            Assert.IsType<SocketActionSender>(GameState.Instance.ActionSender);

            var mine = room.GetSelectedUnit;
            Assert.Equal(me, mine.OwnerId);
            string hashBefore = room.GetMD5Hash();
            EndTurnTimer.I.SkipTurnButton.onClick.Invoke();
            // The rules ran here at once: the unit waits to the end of the round; the turn passes
            // on as the client plays the new turn's animations.
            Assert.True(mine.IsSkipTurn);
            Assert.NotEqual(hashBefore, room.GetMD5Hash());
            Assert.True(a.RunUntil(() => room.SelectedUnit != mine.UniqId && !room.IsMyTurn(), 20), server.Log + b.Output);
            Assert.Equal(other, room.GetSelectedUnit.OwnerId);

            var skip = new Regex($@"action {(int)ActionType.SkipTurn} (\S+) confirmed by {other}: sender hash (\S+), receiver hash (\S+) ");
            Assert.True(a.RunUntil(() => skip.IsMatch(server.Log), 20), server.Log + b.Output);
            var confirmed = skip.Match(server.Log);
            Assert.Contains($"action {(int)ActionType.SkipTurn} {confirmed.Groups[1].Value} from {me}", server.Log);
            // Both hashes are taken before the action runs: the two rooms were the same.
            Assert.Equal(hashBefore, confirmed.Groups[2].Value);
            Assert.Equal(hashBefore, confirmed.Groups[3].Value);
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
            // The battle scene loads (its unit figures, and so the rest of its start, are not in the host's scene).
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
