using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.GuideScripts;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Controllers.UI.Setting;
using Assets.Scripts.Core;
using Assets.Scripts.Purchase;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host.Scenes
{
    /// <summary>
    /// The game client's first scene: GameLoader (with the Purchaser), LoaderController,
    /// SocketConnection with the MetaSocket, SocketCloud and SiteSocket sockets (urls from
    /// GAME_SERVER_PORT), SocketActionSender and the singletons the start reaches (BackgroundController,
    /// WindowManager, the message window WindowController; CameraUI and PrintScreen, which the blur
    /// reaches when the loader shows for a search or the battle's card exchange opens, with the
    /// overlays PrintScreen hides for its snapshot: CursorCanvasInstance, the loader's
    /// LoaderCanvasInstance, ToolTipController) and the campaign's cut scene player
    /// (CutSceneController and its skip button), all kept across the switch to the Menu scene through
    /// GameLoader.DontDestroyedGameObjects. The loader sits on its own LoaderRoot, so hiding the loader
    /// stops its Update. WindowController holds the message window (the no-connection message) and the
    /// windows' click blocker; WindowManager loads from Resources the Beta, AchievementReward and
    /// SellConfirmation windows, the ones a battle's end shows (EndBattle, UnitLevelUp, RankUp,
    /// DailyQuestComplete, DailyQuest, CampaignReward), those a campaign mission's script opens
    /// (EndBattleCampaignWindow with its flag, CampaignShopWindow with its slot, CampaignOnDev), the
    /// PVE event's description (PVEeventDescriptionWindow), the yes/no Confirmation (whose Cancel
    /// button hides it), the account's after-battle windows (LevelUp, LegueUp, MapAvailableWindow,
    /// NewModeAvailable) and the menu's (NewSeason, PlayerProfile, TutorialNotification, Achievements,
    /// GuideBook, and the Settings panel that MenuController places under its SettingsRoot), where each
    /// prefab is the blank one Resources.Load gives with its window controller added and the parts and
    /// templates (blank prefabs too) its Show reads. Among them the arena's windows (ArenaBuy;
    /// ArenaRatingWindow with its row template) and the replays' (ReplayWindow, ReplayEditWindow,
    /// ReplayRatingWindow); CameraUI holds the BlurOptimized that the arena screen turns on.
    /// </summary>
    public class Loader : HostScene
    {
        public override string Name => "Loader";

        public override void Build()
        {
            var loaderGo = Root("GameLoader");
            var loaderControllerGo = Root("Loader");
            var connectionGo = Root("SocketConnection");
            var metaSocket = Socket(connectionGo, "MetaSocket", "meta");
            var cloudSocket = Socket(connectionGo, "SocketCloud", "cloud");
            var siteSocket = Socket(connectionGo, "SiteSocket", "site");
            Add<SocketConnection>(connectionGo, c =>
            {
                c.MetaSocket = metaSocket;
                c.SocketCloud = cloudSocket;
                c.SiteSocket = siteSocket;
            });
            Add<SocketActionSender>(Root("SocketActionSender"));
            Add<LoaderController>(loaderControllerGo, c => c.LoaderRoot = loaderControllerGo);
            Add<LoaderCanvasInstance>(loaderControllerGo);
            Add<BackgroundController>(Root("Background"));
            var questCard = Add<QuestCardController>(Prefab("QuestCard")).gameObject;
            var kamon = Add<KamonController>(Prefab("Kamon")).gameObject;
            var unitIcon = UnitIcon(Prefab("UnitIcon"), "Icon");
            Add<WindowManager>(Root("WindowManager"), c => c.WindowPrefabPaths = new[]
            {
                Window<BetaWindowController>(WindowManager.WindowName.Beta),
                Window<AchievementRewardWindowController>(WindowManager.WindowName.AchievementReward),
                Window<SellConfirmationController>(WindowManager.WindowName.SellConfirmation),
                // The arena's (buy, rating) and the replays' windows (list, edit, rating).
                Window<ArenaBuyWindow>(WindowManager.WindowName.ArenaBuy),
                Window<ArenaRatingController>(WindowManager.WindowName.ArenaRatingWindow, w => w.ArenaRatingListElement = Add<PlayerArenaRatingController>(Prefab("ArenaRatingRow")).gameObject),
                Window<ReplayWindowController>(WindowManager.WindowName.ReplayWindow, ReplayList),
                Window<ReplayEditWindowController>(WindowManager.WindowName.ReplayEditWindow),
                Window<ReplayRaitingWindowController>(WindowManager.WindowName.ReplayRatingWindow, w => w.StarsImages = Enumerable.Range(1, 5).Select(i => Child(w.gameObject, "Star" + i).AddComponent<Image>()).ToList()),
                Window<DailyQuestCompleteWindowController>(WindowManager.WindowName.DailyQuestComplete, w => w.QuestPrefab = questCard),
                Window<DailyQuestWindowController>(WindowManager.WindowName.DailyQuest, w => w.AvailableQuestPrefab = questCard),
                Window<EndBattleWindowController>(WindowManager.WindowName.EndBattle, w => EndBattle(w, kamon)),
                Window<UnitLevelUpWindowController>(WindowManager.WindowName.UnitLevelUp, w =>
                {
                    w.KamonPrefab = kamon;
                    w.Grid = Add<UISuperGrid>(Child(w.gameObject, "Grid"));
                    w.LevelUpUnitPrefab = Add<UnitLevelUpController>(Prefab("LevelUpUnit"), u =>
                    {
                        u.UnitPrefab = unitIcon;
                        u.Progress = Add<UICircleProgress>(Child(u.gameObject, "Progress"));
                        u.AbActiveIcon = With<TooltipTarget>(Hidden(u.gameObject, "AbActiveIcon"));
                        u.AbPassiveIcon = With<TooltipTarget>(Hidden(u.gameObject, "AbPassiveIcon"));
                    }).gameObject;
                }),
                Window<RankUpWindow>(WindowManager.WindowName.RankUp, w => w.RankController = Add<RankInfoController>(Child(w.gameObject, "RankInfo"))),
                Window<EndBattleCampaignController>(WindowManager.WindowName.EndBattleCampaignWindow, w => w.CampaignFlag = Add<EndBattleFlagCampaign>(With<Animator>(Prefab("EndBattleFlagCampaign")), f => f.KamonPrefab = kamon).gameObject),
                Window<CampaignShopWindow>(WindowManager.WindowName.CampaignShopWindow, CampaignShop),
                Window<PVEEventDescriptionWindow>(WindowManager.WindowName.PVEeventDescriptionWindow),
                WindowByName(WindowManager.WindowName.CampaignOnDev, "Assets.Scripts.Controllers.UI.CampaignOnDevController"),
                Window<CampaignRewardWindowController>(WindowManager.WindowName.CampaignReward, w => CampaignReward(w, unitIcon)),
                Window<ConfirmationWindowController>(WindowManager.WindowName.Confirmation, w => UnityEventTools.AddPersistentListener((w.Cancel = Child(w.gameObject, "Cancel").AddComponent<Button>()).onClick, w.Hide)),
                // The account's after-battle windows and the menu's windows.
                Window<LevelUpWindow>(WindowManager.WindowName.LevelUp, w => w.KamonPrefab = kamon),
                Window<LegueUpWidnowController>(WindowManager.WindowName.LegueUp, w => LegueUp(w, kamon)),
                Window<MapAvailableWindowController>(WindowManager.WindowName.MapAvailableWindow, w => w.KamonPrefab = kamon),
                Window<NewModeAvailableWindowController>(WindowManager.WindowName.NewModeAvailable, w => w.KamonPrefab = kamon),
                Window<NewSeasonWindowController>(WindowManager.WindowName.NewSeason, w => w.KamonPrefab = kamon),
                Window<ProfileWindowController>(WindowManager.WindowName.PlayerProfile, w => Profile(w, kamon)),
                Window<TutorNotifWindowController>(WindowManager.WindowName.TutorialNotification),
                Window<AchievementWindowController>(WindowManager.WindowName.Achievements, w => w.AchievementPrefab = Add<AchievementCardController>(Prefab("AchievementCard")).gameObject),
                Window<GuideBookController>(WindowManager.WindowName.GuideBook, GuideBook),
                SettingsPanel(),
            });
            var windows = Root("WindowCanvas");
            Add<WindowController>(windows, c =>
            {
                c.Window = Child(Hidden(windows, "MessageBack"), "Window");
                foreach (var text in new[] { "TitleText", "MessageText" }) Child(c.Window, text).AddComponent<Text>();
                Child(c.Window, "CloseButton").AddComponent<Button>();
                c.WindowClickBlocker = With<Image>(Child(windows, "ClickBlocker")).AddComponent<Button>();
            });
            // The loader's blur (BlurController) over the CameraUI camera, snapshot by PrintScreen.
            With<BlurOptimized>(Root("CameraUI")).AddComponent<Camera>();
            var printScreen = Root("PrintScreen");
            Add<PrintScreen>(printScreen, c => c.Image = Child(Child(printScreen, "Blur"), "Image").AddComponent<Image>());
            // What the blur's snapshot hides while it takes it: the cursor, the loader and the tooltip.
            Add<CursorCanvasInstance>(Root("CursorCanvas"));
            Add<ToolTipController>(Root("ToolTip"));
            // The campaign's cut scene player, which keeps itself across scenes, and its skip button.
            var cutScene = Root("CutScene");
            Add<CutSceneController>(cutScene, c =>
            {
                c.Text = Child(cutScene, "Text").AddComponent<Text>();
                UnityEventTools.AddPersistentListener(Child(cutScene, "SkipButton").AddComponent<Button>().onClick, c.Hide);
            });

            var purchaser = Add<Purchaser>(loaderGo);
            Add<GameLoader>(loaderGo, c =>
            {
                c.Purchaser = purchaser;
                c.DontDestroyedGameObjects = new List<GameObject>(Roots);
            });
            Activate();
        }

        /// <summary>
        /// The end of battle's window: the result's flag (with its animator and kamon), a side per
        /// army (its flag, unit tile and the placer's 13 positions), the bonus and penalty panels in a
        /// panel of their own (which an arena battle's end hides), and the bonus row template (Name
        /// and Count texts).
        /// </summary>
        private static void EndBattle(EndBattleWindowController w, GameObject kamon)
        {
            w.MainFlagPrefab = Add<EndBattleFlagController>(With<Animator>(Prefab("EndBattleFlag")), f => f.KamonPrefab = kamon).gameObject;
            w.SidePrefab = Add<EndBattlePart>(Prefab("EndBattleSide"), s =>
            {
                s.FlagPrefab = w.MainFlagPrefab;
                s.UnitPrefab = Add<FinishBattleUnitController>(Prefab("EndBattleUnit")).gameObject;
                var placer = Child(s.gameObject, "UnitPlacer");
                s.UnitPlacer = Add<UnitPlaserEndBattle>(placer, p => p.Positions = Enumerable.Range(1, 13).Select(i => Child(placer, "Position" + i)).ToList());
            }).gameObject;
            w.OkButton = With<Image>(Child(w.gameObject, "OkButton")).AddComponent<Button>();
            var rows = Child(w.gameObject, "BonusesAndPenalties");
            w.BonusPanel = Child(rows, "BonusPanel");
            w.PenaltyPanel = Child(rows, "PenaltyPanel");
            w.TextDescriptionPrefab = Prefab("EndBattleRow");
            foreach (var text in new[] { "Name", "Count" }) Child(w.TextDescriptionPrefab, text).AddComponent<Text>();
        }

        /// <summary>
        /// The reward window (a campaign's rewards, a win's coins, an arena chest): a template per kind
        /// of reward (the unit tile, a card view, a kamon image, a paint with its colour mask, the coins
        /// and the chest) and its receive button, which closes it.
        /// </summary>
        private static void CampaignReward(CampaignRewardWindowController w, GameObject unitIcon)
        {
            w.UnitPrefab = unitIcon;
            w.CardPrefabs = CardView(Prefab("RewardCard"), "CardView").gameObject;
            w.KamonPrefab = With<Image>(Prefab("RewardKamon"));
            w.PaintPrefab = Add<ImageMaskColorChanger>(Prefab("RewardPaint")).gameObject;
            w.CoinsPrefab = Prefab("RewardCoins");
            w.ChestPrefab = Prefab("RewardChest");
            UnityEventTools.AddPersistentListener(Child(w.gameObject, "RecieveButton").AddComponent<Button>().onClick, w.Hide);
        }

        /// <summary>
        /// The campaign's shop in a mission: its slot template (CampaignShopCardController with a unit
        /// view, a card view and the buy button), the slots' grid and the close button.
        /// </summary>
        private static void CampaignShop(CampaignShopWindow w)
        {
            w.ShopCardPrefab = Add<CampaignShopCardController>(Prefab("CampaignShopCard"), c => c.CardView = CardView(c.gameObject, "CardView")).gameObject;
            w.Grid = Child(w.gameObject, "Grid").transform;
            w.CloseButton = Child(w.gameObject, "CloseButton").AddComponent<Button>();
        }

        /// <summary>Window&lt;T&gt; for a window controller internal to its assembly, added by its full name.</summary>
        private static WindowManager.WindowPath WindowByName(WindowManager.WindowName name, string typeName)
        {
            AddByName(Prefab(name.ToString()), typeName, c => ((BaseWindowController)c).WindowName = name);
            return new WindowManager.WindowPath { WindowName = name, Path = "Windows/" + name };
        }

        /// <summary>The league-up window: the account's level progress template (its circle and kamon).</summary>
        private static void LegueUp(LegueUpWidnowController w, GameObject kamon)
        {
            w.KamonPrefab = kamon;
            w.LevelProgressPrefab = Add<LevelProgressController>(Prefab("LevelProgress"), l =>
            {
                l.AccountPogress = Add<UICircleProgress>(Child(l.gameObject, "Progress"));
                l.KamonPrefab = kamon;
            }).gameObject;
        }

        /// <summary>
        /// The profile window: its kamon template and the Kamon tab's toggle, on (the tab that the
        /// profile panel's click and the first login open).
        /// </summary>
        private static void Profile(ProfileWindowController w, GameObject kamon)
        {
            w.KamonPrefab = kamon;
            w.KamonToggle = Child(w.gameObject, "KamonToggle").AddComponent<Toggle>();
            w.KamonToggle.isOn = true;
        }

        /// <summary>
        /// The guide book: its two contents lists, with the entry template (a Button with Description and
        /// PageNumber texts), its next and previous buttons, which turn the book's page (AutoFlip) right and left,
        /// and its pages' filler (BookFiller on the Book), with a video page (a "Video" child), a text page and
        /// four spreads of a left and a right page.
        /// </summary>
        private static void GuideBook(GuideBookController w)
        {
            w.Flipper = Child(w.gameObject, "Flipper").AddComponent<AutoFlip>();
            w.FlipNext = Child(w.gameObject, "FlipNext").AddComponent<Button>();
            w.FlipPrev = Child(w.gameObject, "FlipPrev").AddComponent<Button>();
            UnityEventTools.AddPersistentListener(w.FlipNext.onClick, w.Flipper.FlipRightPage);
            UnityEventTools.AddPersistentListener(w.FlipPrev.onClick, w.Flipper.FlipLeftPage);
            var entry = Prefab("GuideEntry");
            entry.AddComponent<Button>();
            foreach (var text in new[] { "Description", "PageNumber" }) Child(entry, text).AddComponent<Text>();
            Add<GuideLeftListController>(Child(w.gameObject, "LeftContents"), l => l.ListElementPrefab = entry);
            Add<GuideRightListController>(Child(w.gameObject, "RightContents"), l => l.ListElementPrefab = entry);
            var video = Add<GuideVideoPageController>(Prefab("GuideVideoPage")).gameObject;
            Child(video, "Video");
            Add<BookFiller>(With<Book>(Child(w.gameObject, "Book")), f =>
            {
                f.VideoPagePrefab = video;
                f.TextPagePrefab = Add<GuideTextPageController>(Prefab("GuideTextPage")).gameObject;
                f.SpreadLobbyLeft = Enumerable.Range(0, 4).Select(i => Prefab("GuideSpreadLeft" + i)).ToArray();
                f.SpreadLobbyRight = Enumerable.Range(0, 4).Select(i => Prefab("GuideSpreadRight" + i)).ToArray();
            });
        }

        /// <summary>The settings panel (SettingController in lobby mode), which MenuController loads under its SettingsRoot; GuideBook is the book it reopens in a new language.</summary>
        private static WindowManager.WindowPath SettingsPanel()
        {
            Add<SettingController>(Prefab("Settings"), c => c.GuideBook = Prefab(WindowManager.WindowName.GuideBook.ToString()));
            return new WindowManager.WindowPath { WindowName = WindowManager.WindowName.Settings, Path = "Windows/Settings" };
        }

        /// <summary>
        /// The replay list: its row template (ReplayElementController with its star templates), ten of
        /// which it lays in its grid, a sort toggle per ReplayMetaData.SortType in the type's order (the
        /// sort tabs, one ToggleGroup), and its page tab template (a Button with a PageText label).
        /// </summary>
        private static void ReplayList(ReplayWindowController w)
        {
            w.ReplayElementPrefab = Add<ReplayElementController>(Prefab("ReplayElement")).gameObject;
            var tabs = Child(w.gameObject, "SortTabs").AddComponent<ToggleGroup>();
            w.WindowTypeButtons = Enum.GetNames(typeof(ReplayMetaData.SortType)).Select(n => Child(tabs.gameObject, n).AddComponent<Toggle>()).ToList();
            w.WindowTypeButtons.ForEach(t => t.group = tabs);
            w.PageTabPrefab = With<Button>(Prefab("ReplayPageTab"));
            Child(w.PageTabPrefab, "PageText").AddComponent<Text>();
        }

        /// <summary>A prefab under Windows/ as Resources.Load gives it (blank).</summary>
        private static GameObject Prefab(string name) => Resources.Load<GameObject>("Windows/" + name);

        /// <summary>The window's prefab, as Resources.Load gives it (blank), with its controller; its entry in WindowPrefabPaths.</summary>
        private static WindowManager.WindowPath Window<T>(WindowManager.WindowName name, Action<T> setup = null) where T : BaseWindowController
        {
            var path = "Windows/" + name;
            Add<T>(Prefab(name.ToString()), c =>
            {
                c.WindowName = name;
                setup?.Invoke(c);
            });
            return new WindowManager.WindowPath { WindowName = name, Path = path };
        }

        private static SocketIOComponent Socket(GameObject parent, string name, string role)
        {
            return Add<SocketIOComponent>(Child(parent, name), s => s.url = Settings.SocketUrl(role));
        }
    }
}
