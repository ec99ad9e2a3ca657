using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Core;
using Assets.Scripts.Purchase;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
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
    /// LoaderCanvasInstance, ToolTipController), all kept across the switch to the Menu scene through
    /// GameLoader.DontDestroyedGameObjects. The loader sits on its own LoaderRoot, so hiding the loader
    /// stops its Update. WindowController holds the message window (the no-connection message) and the
    /// windows' click blocker; WindowManager loads from Resources the Beta, AchievementReward and
    /// SellConfirmation windows and the ones a battle's end shows (EndBattle, UnitLevelUp, RankUp,
    /// DailyQuestComplete, DailyQuest), where each prefab is the blank one Resources.Load gives with
    /// its window controller added and the parts and templates (blank prefabs too) its Show reads.
    /// Among them the arena's windows (ArenaBuy; ArenaRatingWindow with its row template) and the
    /// replays' (ReplayWindow, ReplayEditWindow, ReplayRatingWindow); CameraUI holds the BlurOptimized
    /// that the arena screen turns on.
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
                        u.UnitPrefab = Add<UnitDragController>(Prefab("LevelUpUnitIcon"), d => Child(d.gameObject, "ColorBase").AddComponent<Image>()).gameObject;
                        u.Progress = Add<UICircleProgress>(Child(u.gameObject, "Progress"));
                        u.AbActiveIcon = With<TooltipTarget>(Hidden(u.gameObject, "AbActiveIcon"));
                        u.AbPassiveIcon = With<TooltipTarget>(Hidden(u.gameObject, "AbPassiveIcon"));
                    }).gameObject;
                }),
                Window<RankUpWindow>(WindowManager.WindowName.RankUp, w => w.RankController = Add<RankInfoController>(Child(w.gameObject, "RankInfo"))),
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
        /// army (its flag, unit tile and the placer's 13 positions), and the bonus row template (Name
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
            w.TextDescriptionPrefab = Prefab("EndBattleRow");
            foreach (var text in new[] { "Name", "Count" }) Child(w.TextDescriptionPrefab, text).AddComponent<Text>();
        }

        /// <summary>
        /// The replay list: its row template (ReplayElementController with its star templates), ten of
        /// which it lays in its grid, a sort toggle per ReplayMetaData.SortType in the type's order, and
        /// its page tab template (a Button with a PageText label).
        /// </summary>
        private static void ReplayList(ReplayWindowController w)
        {
            w.ReplayElementPrefab = Add<ReplayElementController>(Prefab("ReplayElement")).gameObject;
            w.WindowTypeButtons = Enum.GetNames(typeof(ReplayMetaData.SortType)).Select(n => Child(w.gameObject, n).AddComponent<Toggle>()).ToList();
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
