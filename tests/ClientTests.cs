using System.IO;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Core;
using Assets.Scripts.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    public class ClientTests
    {
        [Fact]
        public void TheClientStartsCreatesItsAccountLoadsItsDataAndJoinsTheLobby()
        {
            using var server = ServerStandIn.Start();
            using var client = HostClient.Start("Loader");
            Assert.True(client.RunUntil(() => GameState.Instance.AllDataReady), server.Log);

            var account = server.Accounts().Properties().Single().Value;
            var me = Game.I.Me;
            Assert.Equal((string)account["userId"], me.UserId);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, (string)account["deviceId"]);
            // The user id saved locally under "LogInSavedData" must be the same one the server
            // assigned.
            Assert.Equal(me.UserId, Service.Instance.DataBase.GetField<Assets.Scripts.Tools.LogInSavedData>("LogInSavedData", false).userId);

            var data = Utils.FromJson<GetterStaticData>(Headless.ReadData("StaticData.json"));
            var profile = Utils.FromJson<GetterPlayerData>(Headless.ReadData("PlayerData.json")).Data;
            Assert.Equal(data.ConfigData.Boosters.Select(b => b.id), Game.I.Config.Boosters.Select(b => b.id));
            Assert.Equal(data.MapsData.Maps.Count, Game.I.Maps.Maps.Count);
            Assert.Equal(data.Campaigns.CampaignsList.Count, Game.I.Campaigns.CampaignsList.Count);
            Assert.Equal(profile.Coins, me.Coins);
            Assert.Equal(profile.Army.PlayerUnits.Values.Select(u => u.UnitCode), me.Army.PlayerUnits.Values.Select(u => u.UnitCode));
            // Unit codes match the profile file in order, but the client's army keys share none
            // with the file's keys.
            Assert.Empty(me.Army.PlayerUnits.Keys.Intersect(profile.Army.PlayerUnits.Keys));

            Assert.True(File.Exists(Path.Combine(client.PersistentDataPath, "SavedData", "StaticData.data")));
            Assert.Equal(data.ConfigData.Boosters.Count, SavedData.Instance.StaticData.ConfigData.Boosters.Count);
            Assert.True(SocketCloud.ConnectedToLobby);

            // The menu opens, the loader hides, and it idles with nothing thrown between the start and there.
            Assert.True(client.RunUntil(() => MainMenuController.I != null && MenuController.I.LobbyRoot.activeSelf), server.Log);
            // The condition never holds, so this only steps three frames for late work to surface.
            client.RunUntil(() => false, 3);
            Assert.False(LoaderController.I.IsShow);
            Assert.False(LoaderController.I.LoaderRoot.activeSelf);
            // The Play Games install prompt (the stand-in's device has no such app) is up over the menu; its Cancel button closes it.
            var prompt = ConfirmationWindowController.Instance;
            Assert.Equal("googleplaygames_title".GetLocalizationString(), prompt.Title.text);
            Assert.True(prompt.IsActive);
            // A left-button click on Cancel, as the event system would deliver it.
            prompt.Cancel.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
            // The prompt may be destroyed rather than hidden, so a null object also counts as
            // closed.
            Assert.True(client.RunUntil(() => prompt == null || !prompt.gameObject.activeSelf), server.Log);
            Assert.Empty(client.Log.Exceptions);
        }

        [Fact]
        public void WithNoServerTheClientRetriesThenShowsTheNoConnectionMessage()
        {
            // A free port means nothing listens, so each connection attempt fails.
            System.Environment.SetEnvironmentVariable("GAME_SERVER_PORT", ServerStandIn.FreePort().ToString());
            using var client = HostClient.Start("Loader");
            // A second of game time a frame: the retries, 6 s apart, pass in a few hundred frames.
            Time.timeScale = 60;
            Assert.True(client.RunUntil(() => WindowController.I != null && WindowController.I.Window.activeInHierarchy, 10));
            Assert.Equal("No connection to game servers", WindowController.I.Title);
            client.RunUntil(() => false, 1);
            Assert.Empty(client.Log.Exceptions);
        }

        [Fact]
        public void RealMoneyPurchasesAreAnsweredUnpaidAndGrantNothing()
        {
            using var server = ServerStandIn.Start();
            using var client = HostClient.Start("Loader");
            Assert.True(client.RunUntil(() => GameState.Instance.AllDataReady), server.Log);
            // The product must exist for the first booster; the coin count is kept to compare
            // after the purchase.
            var product = GameLoader.I.Purchaser.GetProduct(Game.I.Config.Boosters[0].PurchaseId);
            Assert.NotNull(product);
            int coins = Game.I.Me.Coins;

            var shopObject = new GameObject("Shop");
            shopObject.SetActive(false);
            shopObject.AddComponent<ShoopController>().BuyBoosterForReal(0);
            // One frame lets any answer to the purchase be handled before the checks.
            client.RunUntil(() => false, 1);

            Assert.False(product.hasReceipt);
            Assert.Equal(coins, Game.I.Me.Coins);
            Assert.Empty(Game.I.Me.Inventory.Boosters);
            // The server-side profile must also hold no boosters for the account.
            Assert.Empty(server.Accounts().Properties().Single().Value["profile"]["Inventory"]["Boosters"]);
            Assert.DoesNotContain("BuyBoosterForReal", server.Log);
        }
    }
}
