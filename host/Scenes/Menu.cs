using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The Menu scene, as far as logging in reaches it: MenuController, whose UI roots start
    /// inactive until ShowAllControlls (put controllers that need the data under them), and
    /// LobbyController, whose cards list InitMainControlls opens, with its list buttons and the
    /// collection's cards list; MainMenuController (its play button, screen switch buttons and shop
    /// highlights), the profile panel and the display scaler under UIRoot; the lobby screens the
    /// lobby's requests reach under LobbyRoot, the arena screen and button among them. Templates
    /// (prefabs) sit on an inactive object.
    /// </summary>
    public class Menu : HostScene
    {
        public override string Name => "Menu";

        public override void Build()
        {
            var camera = Root("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var menu = Root("Menu");
            var menuController = Add<MenuController>(menu, c =>
            {
                c.UIRoot = Hidden(menu, "UIRoot");
                c.ControlCanvas = Hidden(menu, "ControlCanvas");
                c.DecorAndCOntrollsRoot = Hidden(menu, "Decor&ControlCanvas");
                c.LobbyRoot = Hidden(menu, "Lobby");
            });
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var lobbyController = Root("LobbyController");
            // The card tile template of both cards lists: LobbyCardController over a card view.
            var tile = Child(prefabs, "CardTile");
            Add<LobbyCardController>(tile, c => c.CardViewPrefab = CardView(prefabs, "CardView").gameObject);
            Add<LobbyController>(lobbyController, c =>
            {
                c.ButtonsRoot = Child(lobbyController, "Buttons").transform;
                foreach (var name in new[] { "AcceptButton", "CancelButton" }) Child(c.ButtonsRoot.gameObject, name).AddComponent<Button>();
                c.CardsPageList = CardsPage(menuController.LobbyRoot, prefabs, tile);
                c.CardsList = CardsList(menuController.LobbyRoot, tile);
            });
            var mainMenu = Child(menuController.UIRoot, "MainMenu");
            Add<MainMenuController>(mainMenu, c =>
            {
                c.Camera = Child(mainMenu, "Camera").AddComponent<Camera>().transform;
                c.NormalCollectButton = With<CanvasGroup>(Child(mainMenu, "NormalCollectButton")).AddComponent<Image>();
                c.CollectButton = With<CanvasGroup>(Child(mainMenu, "CollectButton")).AddComponent<Image>();
                c.ShopButtonController = Add<ScreenSwitchButtonController>(Child(mainMenu, "ShopButton"));
                c.MainButtonController = Add<ScreenSwitchButtonController>(Child(mainMenu, "MainButton"));
                c.CollectionButtonController = Add<ScreenSwitchButtonController>(Child(mainMenu, "CollectionButton"));
            });
            // The lobby's screens that the server's replies reach (job C2), under LobbyRoot: the
            // warband selector, the shop with its booster tiles, pack piles and pack-opening animators, the chests.
            var lobby = menuController.LobbyRoot;
            AddByName(Child(lobby, "WarbandSelector"), "Assets.Scripts.Controllers.UI.Lobby.WarbandController");
            var shop = Child(lobby, "Shop");
            Add<ShoopController>(shop, c =>
            {
                c.InventoryBox = With<Image>(Child(shop, "InventoryBox"));
                c.OrderPack = With<Image>(Child(shop, "OrderPack"));
                c.PackCount = Child(Child(shop, "PackLabel"), "PackCount").AddComponent<Text>();
                c.OrderCount = Child(Child(shop, "OrderLabel"), "OrderCount").AddComponent<Text>();
                // A tile per pack on sale, BoosterNumber its index in the static data (unit packs 0-2, order packs 3-5).
                c.Booster = Child(shop, "Booster");
                c.Orders = Child(shop, "Orders");
                for (int i = 0; i < 6; i++) Add<BoosterInfoController>(Child(i < 3 ? c.Booster : c.Orders, "BoosterTile" + i), t => t.BoosterNumber = i);
            });
            Add<Animator>(With<CanvasGroup>(Child(lobby, "BoosterAnimation")));
            Add<Animator>(With<CanvasGroup>(Child(lobby, "OrdersAnimation")));
            // The profile panel (level, kamon, the next level's rewards) and the cards' tooltip.
            var profile = Child(menuController.UIRoot, "PlayerProfile");
            Add<PlayerProfileController>(profile, c => c.LevelProgressControll = Add<LevelProgressController>(Child(profile, "LevelProgress"), l =>
            {
                l.AccountPogress = Add<UICircleProgress>(Child(profile, "Progress"));
                l.KamonPrefab = Child(prefabs, "Kamon");
                Add<KamonController>(l.KamonPrefab);
            }));
            Add<CardToolTipController>(Child(lobby, "CardToolTip"));
            Add<ResourcesManager>(Child(lobby, "ResourcesManager"));
            Add<SmallDisplayObjectsScaler>(Child(menuController.UIRoot, "SmallDisplayScaler"));
            // The chests: the opening clip's event lays out and credits the rewards (ChangeOpenState);
            // templates for the rewards the server gives (coins, dust, experience, a card) and their marks.
            var chests = Child(lobby, "Chests");
            var chestAnimator = chests.AddComponent<Animator>();
            var chestsController = Add<ChestsController>(chests, c =>
            {
                c.ChestAnimator = chestAnimator;
                c.CoinsItemPrefab = CountedItem(prefabs, "CoinsItem");
                c.DustPrefab = CountedItem(prefabs, "DustItem");
                c.ExperienceItemPrefab = CountedItem(prefabs, "ExperienceItem");
                c.CardPrefab = Child(prefabs, "CardPrize");
                var view = CardView(c.CardPrefab, "CardView");
                AddByName(c.CardPrefab, "Assets.Scripts.Controllers.UI.Shop.ShopCardPrizeController", p => p.GetType().GetField("CardView").SetValue(p, view));
                c.Marks = new List<RectTransform>();
                for (int i = 0; i < 4; i++) c.Marks.Add((RectTransform)Child(chests, "Mark" + i).transform);
            });
            Add<ClipEvent>(chests, e =>
            {
                e.Animator = chestAnimator;
                e.Parameter = "isOpen";
                e.Event = chestsController.ChangeOpenState;
            });
            Arena(lobby, prefabs);
            Activate();
        }

        /// <summary>
        /// The arena (job C2), under the lobby: the arena screen (LobbyArenaController; its skull
        /// template with the "Cross" child its Fill marks) and the arena button, a ConditionButton whose
        /// conditions (ListUiConditions) lead to ArenaButtonUpdater's handlers: without the legend units
        /// an arena needs, NotHasArenaUnit; without an arena entry, NotHasArena (the buy window); with
        /// both, its click searches an arena battle (SearchGame).
        /// </summary>
        private static void Arena(GameObject lobby, GameObject prefabs)
        {
            var skull = Child(prefabs, "Skull");
            Child(skull, "Cross");
            Add<LobbyArenaController>(Child(lobby, "Arena"), c => c.SkullPrefab = skull);
            var button = Child(lobby, "ArenaButton");
            var updater = Add<ArenaButtonUpdater>(button, u => u.Conditions = Add<ListUiConditions>(button, l => l.Conditions = new[]
            {
                Condition(UiCondition.ConditionType.HasLegendWarband, 0, u.NotHasArenaUnit),
                Condition(UiCondition.ConditionType.HasArena, 1, u.NotHasArena),
            }));
            Add<ConditionButton>(button).onClick.AddListener(updater.SearchGame);
        }

        /// <summary>A condition of a ListUiConditions, with the call it makes when the condition is not met.</summary>
        private static ListUiConditions.Condition Condition(UiCondition.ConditionType type, int priority, UnityEngine.Events.UnityAction notMet)
        {
            var condition = new ListUiConditions.Condition { Type = type, Priority = priority, ActionCondtionNotComplete = new UnityEngine.Events.UnityEvent() };
            condition.ActionCondtionNotComplete.AddListener(notMet);
            return condition;
        }

        /// <summary>
        /// The collection's cards list (LobbyController.CardsPageList, hidden until ShowCardsList):
        /// LobbyCardsPageController with its page dragger, two page grids, the warband's card row
        /// (UISuperGrid), the card tile template and a page tab template (a Button with a PageText label).
        /// </summary>
        private static GameObject CardsPage(GameObject parent, GameObject prefabs, GameObject tile)
        {
            var go = Hidden(parent, "CardsPageList");
            var tab = Child(prefabs, "PageTab");
            var button = tab.AddComponent<Button>();
            button.targetGraphic = tab.AddComponent<Image>();
            Child(tab, "PageText").AddComponent<Text>();
            Add<LobbyCardsPageController>(go, c =>
            {
                c.Grids = new[] { Add<UnitGridView>(Child(go, "Page")), Add<UnitGridView>(Child(go, "NextPage")) };
                c.CardsGrid = Add<UISuperGrid>(Child(go, "CardsGrid")).transform;
                c.Dragger = Add<UnitPageDragger>(Child(go, "Dragger"));
                c.UnitInfoPrefab = tile;
                c.PageTabPrefab = tab;
            });
            return go;
        }

        /// <summary>
        /// The cards list that the menu opens and closes once at the start (LobbyController.CardsList,
        /// hidden until then): LobbyCardsController with its page scroller, the warband's card row
        /// (UISuperGrid) and the card tile template.
        /// </summary>
        private static GameObject CardsList(GameObject parent, GameObject tile)
        {
            var go = Hidden(parent, "CardsList");
            Add<LobbyCardsController>(go, c =>
            {
                c.GridRoot = Add<PageScroller>(Child(go, "Grid")).transform;
                c.CardsGrid = Add<UISuperGrid>(Child(go, "CardsGrid")).transform;
                c.CardPrefab = tile;
            });
            return go;
        }

        /// <summary>A reward template with its number: a "Count" child with a Text and a CanvasGroup.</summary>
        private static GameObject CountedItem(GameObject prefabs, string name)
        {
            var go = Child(prefabs, name);
            With<CanvasGroup>(Child(go, "Count")).AddComponent<Text>();
            return go;
        }
    }
}
