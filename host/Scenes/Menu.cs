using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Shop;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Controllers.UI.GuideScripts;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Controllers.UI.Shop;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using Assets.Scripts.Views;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The Menu scene, as far as logging in reaches it: MenuController, whose UI roots start
    /// inactive until ShowAllControlls (put controllers that need the data under them), and
    /// LobbyController (under LobbyRoot), whose cards list InitMainControlls opens, with its list buttons and the
    /// collection's cards list; MainMenuController (its play button, screen switch buttons and shop
    /// highlights), the profile panel, the display scaler and the review form under UIRoot; the lobby
    /// screens the lobby's requests reach under LobbyRoot, among them the collection's lists that
    /// edit the warband (units, with the table's warband slots, and paints), the craft lists with
    /// their tables, the shop's collection, the arena screen and button; the openers of the menu's windows under UIRoot and
    /// the click blocker behind the settings panel; the global click area and the refused picks' notice
    /// (FastNotificationController). Templates (prefabs) sit on an inactive object.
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
                c.BlockClick = With<Image>(Child(menu, "BlockClick")).AddComponent<Button>();
            });
            // The area over the screen whose click ends a chest's or a pack's opening and a card's view
            // (Helper.SetGlobalClick), catching clicks only while one is awaited; and the refused picks' notice.
            var clickArea = Child(menu, "GlobalClickArea");
            clickArea.AddComponent<Image>().raycastTarget = false;
            clickArea.AddComponent<Button>();
            Add<FastNotificationController>(Root("FastNotification"));
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            // Under LobbyRoot, so that its Start (which fills the table) runs once the player's data is there.
            var lobbyController = Child(menuController.LobbyRoot, "LobbyController");
            // The card tile template of both cards lists: LobbyCardController over a card view.
            var tile = Child(prefabs, "CardTile");
            var cardView = CardView(prefabs, "CardView").gameObject;
            Add<LobbyCardController>(tile, c => c.CardViewPrefab = cardView);
            var tab = PageTab(prefabs);
            Add<LobbyController>(lobbyController, c =>
            {
                c.ButtonsRoot = Child(lobbyController, "Buttons").transform;
                foreach (var name in new[] { "AcceptButton", "CancelButton" }) Child(c.ButtonsRoot.gameObject, name).AddComponent<Button>();
                c.CardsPageList = CardsPage(menuController.LobbyRoot, tile, tab);
                c.CardsList = CardsList(menuController.LobbyRoot, tile);
                // The collection's screens that edit the warband and craft.
                var unitTile = UnitTile(prefabs, cardView);
                UnitsList(c, menuController.LobbyRoot, prefabs, unitTile, tab);
                c.PaitsList = PaintsList(menuController.LobbyRoot, prefabs);
                Craft(c, menuController.LobbyRoot, prefabs, unitTile, tab, cardView);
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
            // The lobby's screens that the server's replies reach, under LobbyRoot: the
            // warband selector, the shop with its booster tiles, pack piles and pack-opening animators, the chests.
            var lobby = menuController.LobbyRoot;
            var warbandSelector = AddByName(Child(lobby, "WarbandSelector"), "Assets.Scripts.Controllers.UI.Lobby.WarbandController");
            var shop = Child(lobby, "Shop");
            var cardPrize = CardPrize(prefabs);
            var shoop = Add<ShoopController>(shop, c =>
            {
                c.InventoryBox = With<Image>(Child(shop, "InventoryBox"));
                c.OrderPack = With<Image>(Child(shop, "OrderPack"));
                c.PackCount = Child(Child(shop, "PackLabel"), "PackCount").AddComponent<Text>();
                c.OrderCount = Child(Child(shop, "OrderLabel"), "OrderCount").AddComponent<Text>();
                // A tile per pack on sale, BoosterNumber its index in the static data (unit packs 0-2, order packs 3-5).
                c.Booster = With<CanvasGroup>(Child(shop, "Booster"));
                c.Orders = With<CanvasGroup>(Child(shop, "Orders"));
                c.Scenarios = With<CanvasGroup>(Child(shop, "Scenarios"));
                // The tabs' buttons (unit packs, order packs, campaigns), whose sprite shows the open tab, and their calls.
                c.OpenBoosterButton = With<Button>(With<Image>(Child(shop, "OpenBoosterButton")));
                c.OpenOrdersButton = With<Button>(With<Image>(Child(shop, "OpenOrdersButton")));
                c.OpenCampaignButton = With<Button>(With<Image>(Child(shop, "OpenCampaignButton")));
                UnityEventTools.AddPersistentListener(c.OpenBoosterButton.GetComponent<Button>().onClick, c.OpenBoosters);
                UnityEventTools.AddPersistentListener(c.OpenOrdersButton.GetComponent<Button>().onClick, c.OpenOrders);
                UnityEventTools.AddPersistentListener(c.OpenCampaignButton.GetComponent<Button>().onClick, c.OpenScenarios);
                for (int i = 0; i < 6; i++) Add<BoosterInfoController>(Child(i < 3 ? c.Booster : c.Orders, "BoosterTile" + i), t => t.BoosterNumber = i);
                Collection(c, prefabs);
                Packs(c, prefabs, cardPrize, cardView);
            });
            // The pack-opening animators: the prize clip's event spreads the pack's prizes (ShopPrizes).
            foreach (var name in new[] { "BoosterAnimation", "OrdersAnimation" })
            {
                var animator = Add<Animator>(With<CanvasGroup>(Child(lobby, name)));
                Add<ClipEvent>(animator.gameObject, e =>
                {
                    e.Animator = animator;
                    e.Parameter = "havePrize";
                    e.Event = shoop.ShopPrizes;
                });
            }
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
            // The review form, which its Awake hides until the menu's review button toggles it, with its click blocker.
            Add<ReviewForm>(Child(menuController.UIRoot, "ReviewForm"), r => r.BlockClick = With<Button>(Child(r.gameObject, "BlockClick")).AddComponent<Image>());
            // The chests: the open button, the opening clip's event lays out and credits the rewards (ChangeOpenState);
            // templates for the rewards the server gives (coins, dust, experience, a card) and their marks.
            var chests = Child(lobby, "Chests");
            var chestAnimator = chests.AddComponent<Animator>();
            var chestsController = Add<ChestsController>(chests, c =>
            {
                c.ChestAnimator = chestAnimator;
                c.OpenChestButton = Child(chests, "OpenChestButton").AddComponent<Button>();
                c.OpenChestButton.onClick.AddListener(c.OpenChest);
                c.CoinsItemPrefab = CountedItem(prefabs, "CoinsItem");
                c.DustPrefab = CountedItem(prefabs, "DustItem");
                c.ExperienceItemPrefab = CountedItem(prefabs, "ExperienceItem");
                c.CardPrefab = cardPrize;
                c.Marks = new List<RectTransform>();
                for (int i = 0; i < 4; i++) c.Marks.Add((RectTransform)Child(chests, "Mark" + i).transform);
            });
            Add<ClipEvent>(chests, e =>
            {
                e.Animator = chestAnimator;
                e.Parameter = "isOpen";
                e.Event = chestsController.ChangeOpenState;
            });
            CampaignScreen(menuController.UIRoot, prefabs, warbandSelector);
            WindowOpeners(menuController.UIRoot);
            Arena(lobby, prefabs);
            Activate();
        }

        /// <summary>
        /// The arena, under the lobby: the arena screen (LobbyArenaController; its skull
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
        /// LobbyCardsPageController, a paged list with the warband's card row (UISuperGrid).
        /// </summary>
        private static GameObject CardsPage(GameObject parent, GameObject tile, GameObject tab)
        {
            return Page<LobbyCardsPageController>(parent, "CardsPageList", tile, tab, c => c.CardsGrid = Add<UISuperGrid>(Child(c.gameObject, "CardsGrid")).transform).gameObject;
        }

        /// <summary>A page tab template (a Button with a PageText label), for the paged lists.</summary>
        private static GameObject PageTab(GameObject prefabs)
        {
            var tab = Child(prefabs, "PageTab");
            var button = tab.AddComponent<Button>();
            button.targetGraphic = tab.AddComponent<Image>();
            Child(tab, "PageText").AddComponent<Text>();
            return tab;
        }

        /// <summary>
        /// A paged list (an AbstractPageController, hidden until it is opened): its page dragger, two
        /// page grids, its tile template and the page tab template.
        /// </summary>
        private static T Page<T>(GameObject parent, string name, GameObject tile, GameObject tab, Action<T> setup = null) where T : AbstractPageController
        {
            var go = Hidden(parent, name);
            return Add<T>(go, c =>
            {
                c.Grids = new[] { Add<UnitGridView>(Child(go, "Page")), Add<UnitGridView>(Child(go, "NextPage")) };
                c.Dragger = Add<UnitPageDragger>(Child(go, "Dragger"));
                c.UnitInfoPrefab = tile;
                c.PageTabPrefab = tab;
                setup?.Invoke(c);
            });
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

        /// <summary>
        /// The tile of the units list and of the units to craft (LobbyUnitInfoController): the owned
        /// unit's icon (Unit, dragged onto the table or clicked), the unit to craft (UnitCraft, hidden
        /// until a craft tile shows it), its "UpgradeIcon" image and progress ring, and the templates
        /// its Awake makes its card row from (the card view and a Text) and its ability rows (a Text).
        /// </summary>
        private static GameObject UnitTile(GameObject prefabs, GameObject cardView)
        {
            var tile = Child(prefabs, "UnitTile");
            Child(tile, "UpgradeIcon").AddComponent<Image>();
            Add<LobbyUnitInfoController>(tile, t =>
            {
                t.Unit = UnitIcon(tile, "Unit", d => d.Controller = t);
                t.UnitCraft = CraftUnit(Hidden(tile, "UnitCraft")).gameObject;
                t.Progress = Add<UICircleProgress>(Child(tile, "Progress"));
                t.UnitCardPrefab = cardView;
                t.CardElementTextPrefab = With<Text>(Child(prefabs, "CardText"));
                t.AbilityTextPrefab = With<Text>(Child(prefabs, "AbilityText"));
            });
            return tile;
        }

        /// <summary>A unit to craft (CraftUnitController) with its "ColorBase" tint.</summary>
        private static CraftUnitController CraftUnit(GameObject go)
        {
            Child(go, "ColorBase").AddComponent<Image>();
            return Add<CraftUnitController>(go);
        }

        /// <summary>
        /// The collection's units list (LobbyController.UnitsPageList, hidden until ShowUnitsList):
        /// UnitListPageController, a paged list of unit tiles, and the table's warband slots
        /// (LobbyController.UnitSlots, under a CanvasGroup, the list's SlotsCanvas): six UnitSlots at
        /// positions 1-6, each with its Image, making its unit from the warband unit's icon template;
        /// and the spot a unit dragged off the table flies to (DropFreeUnitPosition).
        /// </summary>
        private static void UnitsList(LobbyController c, GameObject lobby, GameObject prefabs, GameObject tile, GameObject tab)
        {
            var table = Child(lobby, "UnitSlots");
            var icon = UnitIcon(prefabs, "WarbandUnit");
            for (int i = 1; i <= 6; i++)
            {
                var slot = Add<UnitSlot>(With<Image>(Child(table, "Slot" + i)), s =>
                {
                    s.Position = i;
                    s.UnitPrefab = icon;
                });
                // Its unit is set at run time (HideInInspector): none in the scene.
                slot.Unit = null;
                c.UnitSlots.Add(slot);
            }
            c.UnitsPageList = Page<UnitListPageController>(lobby, "UnitsPageList", tile, tab, p => p.SlotsCanvas = table.AddComponent<CanvasGroup>()).gameObject;
            Child(lobby, "DropFreeUnitPosition");
        }

        /// <summary>
        /// The warband's paints list (LobbyController.PaitsList, hidden until ShowPaintsList):
        /// LobbyPaintsController with its page scroller and the paint card template (LobbyPaint with
        /// its Button).
        /// </summary>
        private static GameObject PaintsList(GameObject lobby, GameObject prefabs)
        {
            var go = Hidden(lobby, "PaintsList");
            var card = With<Button>(Child(prefabs, "PaintCard"));
            Add<LobbyPaint>(card);
            Add<LobbyPaintsController>(go, c =>
            {
                c.PaintCardPrefab = card;
                c.ps = Add<PageScroller>(Child(go, "Pages"));
            });
            return go;
        }

        /// <summary>
        /// The craft screens (LobbyController.CraftPageList and CraftCardPageList, hidden until
        /// ShowCraftList and SwitchToCardList): the units to craft (CraftUnitListPageScroller, over the
        /// unit tile) and the cards (CraftCardPageController, over a card tile: CraftCardController with
        /// the card view template and the tile's own Button as its click button); and under the lobby
        /// the tables that craft them: CraftTableControll with its unit to craft and
        /// CraftCardTableControll with its card view.
        /// </summary>
        private static void Craft(LobbyController c, GameObject lobby, GameObject prefabs, GameObject unitTile, GameObject tab, GameObject cardView)
        {
            var unitTable = Child(lobby, "CraftTable");
            Add<CraftTableControll>(unitTable, t => t.CraftUnit = CraftUnit(Child(unitTable, "CraftUnit")));
            var cardTable = Child(lobby, "CraftCardTable");
            Add<CraftCardTableControll>(cardTable, t => t.CardView = CardView(cardTable, "CardView"));
            c.CraftPageList = Page<CraftUnitListPageScroller>(lobby, "CraftPageList", unitTile, tab).gameObject;
            var cardTile = Child(prefabs, "CraftCardTile");
            var click = cardTile.AddComponent<Button>();
            Add<CraftCardController>(cardTile, t =>
            {
                t.CardViewPrefab = cardView;
                typeof(CraftCardController).GetField("_clickButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, click);
            });
            c.CraftCardPageList = Page<CraftCardPageController>(lobby, "CraftCardPageList", cardTile, tab).gameObject;
        }

        /// <summary>
        /// The shop's collection (ShoopController.Inventory, hidden until the shop's sell buttons open
        /// it): CollectionInventoryControl with its accept and decline buttons, the page scroller
        /// (Grid) its rows fill and the row templates: a card's (ShoopCardPrefab with
        /// its card view) and a unit's (ShoopUnitPrefab with its "ColorBase" tint and its painted image).
        /// </summary>
        private static void Collection(ShoopController c, GameObject prefabs)
        {
            c.Inventory = Hidden(c.gameObject, "Inventory");
            Add<CollectionInventoryControl>(c.Inventory);
            c.Grid = Add<PageScroller>(Child(c.Inventory, "Grid")).transform;
            c.CardCardPrefab = Child(prefabs, "CollectionCard");
            Add<ShoopCardPrefab>(c.CardCardPrefab, r => r.CardViewController = CardView(c.CardCardPrefab, "CardView"));
            c.UnitCardPrefab = Child(prefabs, "CollectionUnit");
            Child(c.UnitCardPrefab, "ColorBase").AddComponent<Image>();
            Add<ShoopUnitPrefab>(c.UnitCardPrefab, r => r.ColorChanger = Add<ImageMaskColorChanger>(Child(c.UnitCardPrefab, "Unit")));
        }

        /// <summary>
        /// The shop's pack piles, each opened by a tap (BoosterDragStart, on the pile's Button: a copy of
        /// the pack, PrefabToCreate, flies to the middle marker, then the pack opens), and what an opened
        /// pack shows: its prizes (a card's, a unit's) on the marks they fly to (Markers, enough for a
        /// pack's items) and PrizesRoot, which ShopPrizes looks up.
        /// </summary>
        private static void Packs(ShoopController c, GameObject prefabs, GameObject cardPrize, GameObject cardView)
        {
            var middle = Child(c.gameObject, "MiddleMarker");
            foreach (var (pile, type) in new[] { (c.InventoryBox, BoosterType.Unit), (c.OrderPack, BoosterType.Order) })
            {
                Add<BoosterDragStart>(With<Button>(pile), d =>
                {
                    d.BoosterType = type;
                    d.MiddleMarker = middle;
                    d.PrefabToCreate = With<Image>(Child(prefabs, type + "Pack"));
                });
            }
            c.Markers = Enumerable.Range(0, 5).Select(i => Child(c.gameObject, "Marker" + i)).ToList();
            c.CardPrizePrefab = cardPrize;
            c.UnitPrizePrefab = Prize(prefabs, "UnitPrize");
            Add<ShopUnitPrizeController>(c.UnitPrizePrefab, p =>
            {
                p.UnitViewController = UnitIcon(c.UnitPrizePrefab, "Unit").GetComponent<UnitDragController>();
                p.UnitInfoController = Add<PrizeUnitInfoController>(Hidden(c.UnitPrizePrefab, "UnitInfo"), i => i.UnitCardPrefab = cardView);
            });
            Child(c.gameObject, "PrizesRoot");
        }

        /// <summary>A prize's template (of a chest or a pack): its CanvasGroup and the "Ray" (a CanvasGroup) that fades as the prizes are dismissed.</summary>
        private static GameObject Prize(GameObject prefabs, string name)
        {
            var go = With<CanvasGroup>(Child(prefabs, name));
            With<CanvasGroup>(Child(go, "Ray"));
            return go;
        }

        /// <summary>A card prize (a chest's or a pack's): ShopCardPrizeController with its card view.</summary>
        private static GameObject CardPrize(GameObject prefabs)
        {
            var go = Prize(prefabs, "CardPrize");
            var view = CardView(go, "CardView");
            Add<ShopCardPrizeController>(go, p => p.CardView = view);
            return go;
        }

        /// <summary>
        /// The campaign screen on the main screen's map (under UIRoot, so it wakes with the data):
        /// CampaignController on its scroll, whose animator's "isShow" clip ends in OnShowCampaignMap
        /// (the mission markers drop in); the scroll's buttons (close, the difficulty with a button per
        /// Dificulty, the progress reset, the PVE warband, which opens the selector's PVE
        /// warband), coins, name and map art; the dynamic layer
        /// with the figure (Unit, its icon and replay mark) over the mission markers and path dots made
        /// from templates (a mission button: Button, TooltipTarget, CanvasGroup and MissionButton; a dot:
        /// Image); the campaigns' box art (box_00...). A flag per campaign the menu names (ids 0-5: the
        /// tutorial, two campaigns, three PVE events) is the campaign's card on the map: its button opens
        /// the campaign's scroll (ShowCampaignScroll), and InitMissions copies it as the next mission's
        /// marker; beside it a CampaignBlockIconController with its lock. Then the campaign picker
        /// (LobbyCampaignController, hidden until a scene button opens it) with its card template
        /// (CampaignCardController), the selected campaign's texts (CampaignSelectorController) and the
        /// campaign booster's tile (BoosterCampaignController, its price beside an "Icon").
        /// </summary>
        private static void CampaignScreen(GameObject parent, GameObject prefabs, Component warbandSelector)
        {
            var go = Child(parent, "Campaign");
            go.AddComponent<CanvasGroup>();
            var viewer = go.AddComponent<Animator>();
            var dynamic = Child(go, "DynamicObjects");
            var unit = Child(dynamic, "Unit");
            var flags = Child(go, "Flags");
            var ids = Enumerable.Range(0, 6).ToList();
            var cc = Add<CampaignController>(go, c =>
            {
                c.CampaignViewer = viewer;
                c.CloseButtonCanvasGroup = ScrollButton(go, "CloseButton", c.CloseCampaignScroll).GetComponent<CanvasGroup>();
                c.OpenWarbandButton = ScrollButton(go, "PVEWarbandButton",
                    (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), warbandSelector, "OnPVEWarbandClick"));
                c.PVEWarbandCanvasGroup = c.OpenWarbandButton.GetComponent<CanvasGroup>();
                c.ChangeDiferentButton = With<CanvasGroup>(Child(go, "DificultyButtons"));
                c.ChangeDiferentCanvasGroup = c.ChangeDiferentButton.GetComponent<CanvasGroup>();
                c.ChangeDiferentButtons = Enum.GetNames(typeof(Dificulty)).Select(d => ScrollButton(c.ChangeDiferentButton, d, c.ChangeDiference)).ToList();
                c.RefreshCampaignButton = ScrollButton(go, "RefreshButton", c.ResetProgressCampaign);
                c.RefreshCampaignCanvasGroup = c.RefreshCampaignButton.GetComponent<CanvasGroup>();
                c.CoinsGO = Child(go, "Coins");
                c.CoinsCount = Child(c.CoinsGO, "CoinsCount").AddComponent<Text>();
                c.CampaignBack = Child(go, "Map").AddComponent<Image>();
                c.CampignNameText = Child(go, "Name").AddComponent<Text>();
                c.DynamicObjectsCanvasGroup = dynamic.AddComponent<CanvasGroup>();
                c.DynamicObjects = Child(dynamic, "Markers").transform;
                c.Unit = unit.transform;
                c.UnitIcon = Child(unit, "Icon").AddComponent<Image>();
                c.ReplayIcon = Hidden(unit, "ReplayIcon");
                c.MissionButtonPrefab = MissionMarker(prefabs, "MissionButton");
                c.DisableMissionButtonPrefab = MissionMarker(prefabs, "DisableMissionButton");
                c.PathPointPrefab = With<Image>(Child(prefabs, "PathPoint"));
                c.DisablePathPointPrefab = With<Image>(Child(prefabs, "DisablePathPoint"));
                c.BoxSprites = ids.Select(id => Sprite.Create(null, default, default)).ToList();
                for (int i = 0; i < ids.Count; i++) c.BoxSprites[i].name = string.Format("box_{0:00}", ids[i]);
                c.Flags = ids.Select(id => new CampaignController.CampaignFlag { CampaignId = id, Flag = ScrollButton(flags, "Flag" + id, () => c.ShowCampaignScroll(id)) }).ToArray();
                foreach (var flag in c.Flags) flag.Flag.AddComponent<TooltipTarget>();
            });
            Add<ClipEvent>(go, e =>
            {
                e.Animator = viewer;
                e.Parameter = "isShow";
                e.Event = cc.OnShowCampaignMap;
            });
            foreach (var id in ids) Add<CampaignBlockIconController>(Child(flags, "Lock" + id), b => b.CampaignId = id);
            Add<CampaignSelectorController>(Child(go, "Selector"));
            var booster = Child(go, "BoosterCampaign");
            var price = Child(booster, "Price");
            Child(price, "Icon").AddComponent<Image>();
            Add<BoosterCampaignController>(booster, b => b.Cost = Child(price, "Cost").AddComponent<Text>());
            var picker = Hidden(parent, "CampaignPicker");
            Add<LobbyCampaignController>(picker, c =>
            {
                c.CampaignCard = Add<CampaignCardController>(Child(prefabs, "CampaignCard")).gameObject;
                c.ps = Add<PageScroller>(Child(picker, "Pages"));
            });
        }

        /// <summary>A scroll button: Image, CanvasGroup and a Button whose click calls the handler.</summary>
        private static GameObject ScrollButton(GameObject parent, string name, UnityEngine.Events.UnityAction handler)
        {
            var go = With<CanvasGroup>(With<Image>(Child(parent, name)));
            var button = go.AddComponent<Button>();
            button.onClick.AddListener(handler);
            return go;
        }

        /// <summary>A mission marker template: Button, TooltipTarget (the mission's name), CanvasGroup and MissionButton.</summary>
        private static GameObject MissionMarker(GameObject prefabs, string name)
        {
            var go = With<CanvasGroup>(With<Button>(With<Image>(Child(prefabs, name))));
            Add<TooltipTarget>(go);
            Add<MissionButton>(go);
            return go;
        }

        /// <summary>
        /// The openers of the menu's windows, under UIRoot: the boosters' badge (BoosterNotifyController,
        /// which opens the new-season window while a level group's chest is in the inventory), the
        /// quests' and achievements' buttons (WindowOpenerHelper), the guide's button with its H key
        /// (GuideOpener) and the settings' Escape key (SettingOpener).
        /// </summary>
        private static void WindowOpeners(GameObject uiRoot)
        {
            Add<BoosterNotifyController>(Child(uiRoot, "BoosterNotify"));
            Add<WindowOpenerHelper>(Child(uiRoot, "WindowOpener"));
            Add<GuideOpener>(Child(uiRoot, "GuideOpener"));
            Add<SettingOpener>(Child(uiRoot, "SettingOpener"));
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
