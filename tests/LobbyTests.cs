using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Logic.LogicBushido.Data.Shop;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Core;
using Assets.Scripts.Data;
using Assets.Scripts.Tools;
using Assets.Scripts.Views;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Assets.Logic.LogicBushido.Data.Rooms.RoomBushido;
using static Assets.Logic.LogicBushido.Data.WarbandData;

namespace Tests
{
    /// <summary>
    /// Each lobby request goes from its screen's button (or, where the host builds no screen
    /// for it, from the Emiter method the screen calls), through the server stand-in, back through
    /// EventHandler's handler of the reply; Game.I and the stored account end the same.
    /// </summary>
    public class LobbyTests
    {
        /// <summary>A client logged in through the Loader scene, its lobby screens up and its loader hidden, and the server stand-in.</summary>
        private sealed class Lobby : IDisposable
        {
            public readonly ServerStandIn Server;
            public readonly HostClient Client;
            private readonly Dictionary<string, int> _replies = new Dictionary<string, int>();

            /// <param name="playerData">Edits PlayerData.json (its Data the profile a new account gets), in a copy of data/.</param>
            public Lobby(Action<JToken> playerData = null)
            {
                Server = ServerStandIn.Start(playerData);
                Client = HostClient.Start("Loader");
                try
                {
                    Assert.True(Client.RunUntil(() => GameState.Instance.AllDataReady && !LoaderController.I.IsShow), Server.Log);
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }

            public EmitController Emiter => GameState.Instance.Emiter;
            public PlayerData Me => Game.I.Me;

            /// <summary>The stored profile (GetterPlayerData.Data) of the logged-in account.</summary>
            public JToken Profile => Server.Accounts()[Me.UserId]["profile"];

            public JObject Store => JObject.Parse(File.ReadAllText(Server.StoreFile));

            /// <summary>Sends, then runs frames until the client has handled the reply; returns the exceptions logged meanwhile.</summary>
            public List<string> Reply(string ev, Action send)
            {
                Client.Log.Clear();
                Handled(ev, send);
                // The exceptions that EventHandler's handlers throw or log (their stacks pass through it).
                return Client.Log.Exceptions.Where(b => b.Contains("Assets.Scripts.Core.EventHandler.")).ToList();
            }

            /// <summary>Presses (or sends), then runs frames until the client has handled the reply; the log is kept.</summary>
            public void Handled(string ev, Action press)
            {
                if (!_replies.ContainsKey(ev))
                {
                    _replies[ev] = 0;
                    // Registered after EventHandler's own, so it runs once that handler has run.
                    ServiceState.Instance.Socket.On(ev, _ => _replies[ev]++);
                }
                int before = _replies[ev];
                press();
                Assert.True(Client.RunUntil(() => _replies[ev] > before, 10), "no " + ev + "\n" + Server.Log);
            }

            /// <summary>Presses what slides a lobby screen in or out, then runs frames until the slide has ended.</summary>
            public void Slide(Action press)
            {
                press();
                Assert.True(Client.RunUntil(() => MainMenuController.I.Animated, 5));
            }

            /// <summary>Sends, then runs frames until the server has logged this line (a refusal, say).</summary>
            public void ServerLogs(string line, Action send)
            {
                send();
                Assert.True(Client.RunUntil(() => Server.Log.Contains(line), 10), "no '" + line + "'\n" + Server.Log);
            }

            /// <summary>The click anywhere that ends an opening or a view: the global click area's button, which catches clicks only while one is awaited.</summary>
            public void ClickAnywhere()
            {
                var area = GameObject.Find("GlobalClickArea");
                Assert.True(area.GetComponent<Image>().raycastTarget);
                area.GetComponent<Button>().onClick.Invoke();
                Assert.False(area.GetComponent<Image>().raycastTarget);
            }

            /// <summary>Sends a request that has no reply, then runs frames until the store shows it.</summary>
            public void Stored(Func<JObject, bool> done, Action send)
            {
                send();
                Assert.True(Client.RunUntil(() => done(Store), 10), Server.Log);
            }

            public void Dispose()
            {
                Client.Dispose();
                Server.Dispose();
            }
        }

        private static List<string> Ids(JToken list) => list.Select(x => (string)x).ToList();

        /// <summary>The tiles a page of a paged list shows, in order.</summary>
        private static List<T> Tiles<T>(UnitGridView page) => page.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<T>()).ToList();

        [Fact]
        public void Warband_TheSelectorSwitchesItAndTheCollectionsListsSaveItsUnitsCardsAndPaints()
        {
            // The first warband holds two units, so that a slot of the table is free.
            using var lobby = new Lobby(player => ((JArray)player["Data"]["Warbands"]["Items"][0]["UniqId"]).RemoveAt(2));
            var table = LobbyController.I;
            var pointer = new PointerEventData(EventSystem.current);
            void Drop(UnitDragController icon, UnitSlot slot)
            {
                icon.OnBeginDrag(pointer);
                slot.OnDrop(pointer);
                icon.OnEndDrag(pointer);
                // A frame passes before the next drag (the dragged copy is destroyed at its end).
                FrameRunner.Step();
            }
            // Right after the login, the units list shows the table's open slots with the first warband's units,
            // and a unit dragged onto a free slot is taken and saved.
            lobby.Slide(table.ShowUnitsList);
            Assert.Equal(lobby.Me.UnitSlots, table.UnitSlots.Count(s => !s.Lock));
            Assert.Equal(lobby.Me.Warbands.Items[0].UniqId.Select(u => u.UniqId).OrderBy(id => id), table.SelectedUnits.Select(u => u.UniqId).OrderBy(id => id));
            var free = table.UnitSlots.First(s => !s.Lock && Helper.EmptyString(s.UnitId));
            var added = Tiles<LobbyUnitInfoController>(UnitListPageController.I.Grids[0]).First(t => table.SelectedUnits.All(u => u.UniqId != t.UniqId));
            Drop(added.Unit.GetComponent<UnitDragController>(), free);
            Assert.Equal(added.UniqId, free.UnitId);
            lobby.Handled("OnSaveWarbandUnits", table.SaveWarbandUnits);
            Assert.Contains(lobby.Profile["Warbands"]["Items"][0]["UniqId"], u => (string)u["UniqId"] == added.UniqId && (int)u["Position"] == free.Position);
            Assert.True(lobby.Client.RunUntil(() => !UnitListPageController.I.gameObject.activeSelf && MainMenuController.I.Animated, 5));

            // The selector's second warband (empty) is the one the table and the lists then show.
            lobby.Handled("OnSwitchWarband", () => WarbandController.I.OnWarbandClick(1));
            Assert.Equal(1, lobby.Me.SelectedWarbandId);
            Assert.Equal(1, (int)lobby.Profile["SelectedWarbandId"]);

            // Three tiles of the units list are dragged onto the table's first, third and second slots, then saved.
            lobby.Slide(table.ShowUnitsList);
            var tiles = Tiles<LobbyUnitInfoController>(UnitListPageController.I.Grids[0]);
            var units = new[] { (tiles[0].UniqId, 1), (tiles[1].UniqId, 3) };
            foreach (var (id, position) in units.Append((tiles[2].UniqId, 2)))
                Drop(tiles.First(t => t.UniqId == id).Unit.GetComponent<UnitDragController>(), table.UnitSlots.First(s => s.Position == position));
            // A unit already in the warband is refused with a notice; the third, dragged off the table, leaves it.
            var refused = tiles[0].Unit.GetComponent<UnitDragController>();
            refused.OnBeginDrag(pointer);
            refused.OnEndDrag(pointer);
            Assert.Equal(Helper.GetLocalizationString("notification_unit_in_warband"), FastNotificationController.Instance.NotificationText.text);
            var placed = table.UnitSlots.First(s => s.Position == 2).Unit.GetComponent<UnitDragController>();
            placed.OnBeginDrag(pointer);
            placed.OnEndDrag(pointer);
            Assert.DoesNotContain(table.SelectedUnits, u => u.UniqId == tiles[2].UniqId);
            lobby.Client.RunUntil(() => false, 0.5);
            // The next drag (the third unit back onto its slot) takes a copy of its own tile again.
            Drop(tiles[2].Unit.GetComponent<UnitDragController>(), table.UnitSlots.First(s => s.Position == 2));
            var dropped = table.UnitSlots.First(s => s.Position == 2).Unit.GetComponent<UnitDragController>();
            Assert.Equal(tiles[2].UniqId, dropped.UnitId);
            Assert.Equal(1f, dropped.GetComponent<CanvasGroup>().alpha);
            units = units.Append((tiles[2].UniqId, 2)).ToArray();
            Assert.Empty(lobby.Client.Log.Exceptions);
            lobby.Handled("OnSaveWarbandUnits", table.SaveWarbandUnits);
            Assert.Equal(units, lobby.Me.Warbands.Items[1].UniqId.Select(u => (u.UniqId, u.Position)));
            Assert.Equal(units, lobby.Profile["Warbands"]["Items"][1]["UniqId"].Select(u => ((string)u["UniqId"], (int)u["Position"])));
            // The reply closes the list.
            Assert.True(lobby.Client.RunUntil(() => !UnitListPageController.I.gameObject.activeSelf && MainMenuController.I.Animated, 5));

            // Two tiles of the cards list are clicked into the warband's row, then the lobby's accept button saves them.
            lobby.Slide(table.ShowCardsList);
            foreach (var card in Tiles<LobbyCardController>(LobbyCardsPageController.I.Grids[0]).Take(2)) card.GetComponent<Button>().onClick.Invoke();
            var cards = table.SelectedCards.ToList();
            Assert.Equal(2, cards.Count);
            lobby.Handled("OnSaveWarbandCards", table.ButtonsRoot.Find("AcceptButton").GetComponent<Button>().onClick.Invoke);
            Assert.Equal(cards, lobby.Me.Warbands.Items[1].Cards);
            Assert.Equal(cards, Ids(lobby.Profile["Warbands"]["Items"][1]["Cards"]));
            Assert.True(lobby.Client.RunUntil(() => MainMenuController.I.Animated, 5));

            // The paints list paints the heads with the player's second paint, then saves.
            lobby.Slide(table.ShowPaintsList);
            LobbyPaintsController.I.SelectTab((int)LobbyPaintsController.Tabs.Head);
            var paint = LobbyPaintsController.I.ps.transform.Cast<Transform>().SelectMany(page => page.Cast<Transform>()).Select(t => t.GetComponent<LobbyPaint>()).Single(p => p != null && p._colorName == "Shu");
            paint.GetComponent<Button>().onClick.Invoke();
            lobby.Handled("OnSaveWarbandPaint", table.SaveWarbandPaints);
            Assert.Equal(("Shu", "Amairo"), (lobby.Me.Warbands.Items[1].BasePaints.ArmorHead, lobby.Me.Warbands.Items[1].BasePaints.ArmorBody));
            Assert.Equal("Shu", (string)lobby.Profile["Warbands"]["Items"][1]["BasePaints"]["ArmorHead"]);
            Assert.True(lobby.Client.RunUntil(() => MainMenuController.I.Animated, 5));
            Assert.Empty(lobby.Client.Log.Exceptions);

            // A paint or a unit the player does not own is refused.
            lobby.ServerLogs("SaveWarbandPaints refused", () => lobby.Emiter.SaveWarbandPaints(WarbandType.Skirmish, new PaintSetData { ArmorHead = "nobody's" }));
            lobby.ServerLogs("SaveWarbandUnits refused", () => lobby.Emiter.SaveWarbandUnits(WarbandType.Skirmish, new List<WarbandUnit> { new WarbandUnit { Position = 1, UniqId = "nobody's" } }));
            Assert.Equal("Shu", (string)lobby.Profile["Warbands"]["Items"][1]["BasePaints"]["ArmorHead"]);
            Assert.Equal(units.Length, lobby.Profile["Warbands"]["Items"][1]["UniqId"].Count());
        }

        [Fact]
        public void Shop_BoostersAreBoughtWithCoinsAndOpenedByATapOnTheirPile()
        {
            // The coins pay for the order packs and the unit pack bought here, no more.
            using var lobby = new Lobby(player => player["Data"]["Coins"] = 120 + 100);
            var shop = ShoopController.Instance;
            BoosterInfoController Tile(int number) => new[] { shop.Booster, shop.Orders }.SelectMany(p => p.transform.Cast<Transform>()).Select(t => t.GetComponent<BoosterInfoController>()).Single(t => t.BoosterNumber == number);
            int index = Game.I.Config.Boosters.FindIndex(b => b.BoosterType == BoosterType.Order && b.Count > 1);
            int unitIndex = Game.I.Config.Boosters.FindIndex(b => b.id == "booster_unit_1");
            var orders = Game.I.Config.Boosters[index];
            Assert.Equal(lobby.Me.Coins, orders.Cost.Coins + Game.I.Config.Boosters[unitIndex].Cost.Coins);
            // The shop's tile buys it; the reply's handler flies the packs from the tile to the pile.
            lobby.Reply("PlayerBuyBooster", Tile(index).OnBuyForCoinsClick);
            Assert.Equal(orders.Count, lobby.Me.Inventory.Boosters.Count(b => b.BoosterType == BoosterType.Order));
            Assert.Equal(lobby.Me.Coins, (int)lobby.Profile["Coins"]);
            Assert.Equal(lobby.Me.Inventory.Boosters.Select(b => b.id), lobby.Profile["Inventory"]["Boosters"].Select(b => (string)b["id"]));
            // The packs land on the pile, with nothing thrown on the way.
            Assert.True(lobby.Client.RunUntil(() => shop.BoosterCount == orders.Count, 5));
            Assert.Empty(lobby.Client.Log.Exceptions);
            Assert.Empty(lobby.Reply("PlayerBuyBooster", Tile(unitIndex).OnBuyForCoinsClick));
            Assert.Equal(0, lobby.Me.Coins);
            // Short of coins, the tile's request is refused and its message window tells so.
            lobby.ServerLogs("BuyBooster refused", Tile(unitIndex).OnBuyForCoinsClick);
            Assert.True(WindowController.I.Window.activeSelf);
            Assert.Equal(orders.Count + 1, lobby.Me.Inventory.Boosters.Count);

            // A tap on the order pile flies its first pack to the middle and opens it; the prizes are
            // spread, and the click that ends the opening puts them away and counts the pile again.
            var pack = lobby.Me.Inventory.Boosters[0];
            int cards = lobby.Me.Army.PlayerCards.Count;
            lobby.Handled("PlayerActivatedBooster", shop.OrderPack.GetComponent<Button>().onClick.Invoke);
            Assert.DoesNotContain(pack, lobby.Me.Inventory.Boosters);
            Assert.Equal(orders.Count, lobby.Me.Inventory.Boosters.Count);
            Assert.True(lobby.Me.Army.PlayerCards.Count > cards);
            Assert.All(lobby.Me.Army.PlayerCards.Values, code => Assert.True(Game.I.Config.Cards.ContainsKey(code)));
            var stored = (JObject)lobby.Profile["Army"]["PlayerCards"];
            Assert.Equal(lobby.Me.Army.PlayerCards.OrderBy(c => c.Key), stored.Properties().Select(p => new KeyValuePair<string, string>(p.Name, (string)p.Value)).OrderBy(c => c.Key));
            Assert.Equal(orders.Count, lobby.Profile["Inventory"]["Boosters"].Count());
            Assert.True(lobby.Client.RunUntil(() => shop.Shadow.transform.childCount == lobby.Me.Army.PlayerCards.Count - cards, 5));
            lobby.ClickAnywhere();
            Assert.True(lobby.Client.RunUntil(() => shop.Shadow.transform.childCount == 0, 5));
            Assert.Equal(orders.Count - 1, shop.BoosterCount);
            Assert.Empty(lobby.Client.Log.Exceptions);

            // The unit pile opens the same way.
            var unitPack = lobby.Me.Inventory.Boosters.First(b => b.BoosterType == BoosterType.Unit);
            int units = lobby.Me.Army.PlayerUnits.Count;
            lobby.Handled("PlayerActivatedBooster", shop.InventoryBox.GetComponent<Button>().onClick.Invoke);
            Assert.DoesNotContain(unitPack, lobby.Me.Inventory.Boosters);
            Assert.True(lobby.Me.Army.PlayerUnits.Count > units);
            Assert.Equal(lobby.Me.Army.PlayerUnits.Keys.OrderBy(k => k), ((JObject)lobby.Profile["Army"]["PlayerUnits"]).Properties().Select(p => p.Name).OrderBy(k => k));
            Assert.All(lobby.Me.Army.PlayerUnits.Values, u => Assert.Equal(0, u.Experience));
            Assert.True(lobby.Client.RunUntil(() => shop.Shadow.transform.childCount == lobby.Me.Army.PlayerUnits.Count - units, 5));
            lobby.ClickAnywhere();
            Assert.True(lobby.Client.RunUntil(() => shop.Shadow.transform.childCount == 0, 5));
            Assert.False(shop.InventoryBox.activeSelf);
            Assert.Empty(lobby.Client.Log.Exceptions);

            // The tabs' buttons switch the panels: the one a tab opens is shown, the others hidden.
            var panels = new[] { shop.Booster, shop.Orders, shop.Scenarios };
            foreach (var (tab, panel) in new[] { (shop.OpenOrdersButton, shop.Orders), (shop.OpenCampaignButton, shop.Scenarios), (shop.OpenBoosterButton, shop.Booster) })
            {
                tab.GetComponent<Button>().onClick.Invoke();
                Assert.True(lobby.Client.RunUntil(() => panels.All(p => p.activeSelf == (p == panel)), 5));
            }
            Assert.Empty(lobby.Client.Log.Exceptions);
        }

        [Fact]
        public void Inventory_ItemsAreSoldAndBrokenAndExtraCardsSold()
        {
            // Three more units (so that one may be broken: the rest still pay the account's warpoints),
            // and the second warband holds the third unit, as the first does.
            using var lobby = new Lobby(player =>
            {
                var army = (JObject)player["Data"]["Army"]["PlayerUnits"];
                for (int i = 4; i <= 6; i++) army["unit" + i] = army["unit1"].DeepClone();
                player["Data"]["Warbands"]["Items"][1]["UniqId"] = JArray.Parse("[{'Position':1,'UniqId':'unit3'}]");
            });
            var me = lobby.Me;
            // Every warband, the arena's and the PVE's (which holds the first warband's units) among them.
            IEnumerable<WarbandData> Warbands() => me.Warbands.Items.Append(me.ArenaWarband).Append(me.PVEWarband);
            var shared = me.Army.PlayerUnits.Keys.Single(id => me.Warbands.Items.Count(w => w.UniqId.Any(u => u.UniqId == id)) == 2);
            var unit = me.Army.PlayerUnits.Values.First();
            int coins = me.Coins + Game.I.Config.UnitSellPrice[unit.Quality][unit.Level];
            lobby.Reply("GameItemSold", () => lobby.Emiter.SellItem(unit.UniqId, GameItem.Type.UNIT));
            Assert.Equal(coins, me.Coins);
            Assert.False(me.Army.PlayerUnits.ContainsKey(unit.UniqId));
            Assert.DoesNotContain(Warbands(), w => w.UniqId.Any(u => u.UniqId == unit.UniqId));
            Assert.Null(lobby.Profile["Army"]["PlayerUnits"][unit.UniqId]);
            Assert.DoesNotContain(lobby.Profile["PVEWarband"]["UniqId"], u => (string)u["UniqId"] == unit.UniqId);
            Assert.Equal(coins, (int)lobby.Profile["Coins"]);

            // The warband is picked by the selector (its units fill the table), the units list opened, and a
            // unit of the warband broken by its tile's sell button and the confirmation's.
            lobby.Handled("OnSwitchWarband", () => WarbandController.I.OnWarbandClick(0));
            lobby.Slide(LobbyController.I.ShowUnitsList);
            var broken = me.Warbands.Items[0].UniqId.First(u => u.UniqId != shared).UniqId;
            Assert.Contains(LobbyController.I.SelectedUnits, u => u.UniqId == broken);
            var data = me.Army.PlayerUnits[broken];
            int dust = me.Dust + Game.I.Config.UnitBreakPrice[Game.I.Config.Units[data.UnitCode].Tier][data.Quality] + Game.I.Config.UnitBreakLevelCoef[data.Quality] * data.Level;
            lobby.Reply("GameItemBroke", () =>
            {
                Tiles<LobbyUnitInfoController>(UnitListPageController.I.Grids[0]).Single(t => t.UniqId == broken).SellUnitButton.onClick.Invoke();
                SellConfirmationController.Instance.ConfirmButton2.onClick.Invoke();
            });
            Assert.Empty(lobby.Client.Log.Exceptions);
            Assert.Equal(dust, me.Dust);
            Assert.False(me.Army.PlayerUnits.ContainsKey(broken));
            Assert.DoesNotContain(Warbands(), w => w.UniqId.Any(u => u.UniqId == broken));
            Assert.DoesNotContain(LobbyController.I.SelectedUnits, u => u.UniqId == broken);
            Assert.Equal(dust, (int)lobby.Profile["Dust"]);
            Assert.DoesNotContain(lobby.Profile["Warbands"]["Items"][0]["UniqId"], u => (string)u["UniqId"] == broken);

            // The shop's collection of units: each row is marked for sale, then the collection's accept button sells them.
            ShoopController.Instance.SellUnitButton.onClick.Invoke();
            foreach (var row in ShoopController.Instance.Grid.Cast<Transform>().SelectMany(page => page.Cast<Transform>()).Select(r => r.GetComponent<ShoopUnitPrefab>()).Where(r => r != null))
                row.SellButton.onClick.Invoke();
            var sold = ShoopUnitPrefab.PreorderedUnits.ToList();
            Assert.Equal(me.Army.PlayerUnits.Keys.OrderBy(k => k), sold.OrderBy(k => k));
            coins = me.Coins + sold.Sum(id => Game.I.Config.UnitSellPrice[me.Army.PlayerUnits[id].Quality][me.Army.PlayerUnits[id].Level]);
            lobby.Handled("CollectionSold", ShoopController.Instance.Inventory.GetComponent<CollectionInventoryControl>().AcceptButton.onClick.Invoke);
            Assert.Empty(lobby.Client.Log.Exceptions);
            Assert.Equal(coins, me.Coins);
            Assert.Empty(me.Army.PlayerUnits);
            Assert.Empty((JObject)lobby.Profile["Army"]["PlayerUnits"]);
            Assert.Equal(coins, (int)lobby.Profile["Coins"]);
            Assert.False(ShoopController.Instance.Inventory.activeSelf);
            // The unit three warbands held has left them all, and the selector still switches to the second.
            Assert.DoesNotContain(Warbands(), w => w.UniqId.Any(u => u.UniqId == shared));
            lobby.Handled("OnSwitchWarband", () => WarbandController.I.OnWarbandClick(1));
            Assert.Equal(1, me.SelectedWarbandId);
            Assert.Empty(lobby.Client.Log.Exceptions);

            // The PVE warband, which held the sold units, is chosen with an empty table.
            WarbandController.I.OnPVEWarbandClick();
            Assert.Empty(LobbyController.I.SelectedUnits);
            Assert.Empty(lobby.Client.Log.Exceptions);

            // A fifth copy crafted is one more than a warband may hold: the lobby's button offers it for sale, the confirmation
            // sells it; the copy sold is in the chosen warband's deck, and no cards list has been opened.
            var code = me.Army.PlayerCards.Values.First(v => me.Army.PlayerCards.Values.Count(x => x == v) == Game.I.Config.MaxUniqWarbandCards);
            lobby.Reply("PlayerCraftCard", () => lobby.Emiter.CraftCard(code));
            var extra = me.Army.PlayerCards.First(c => c.Value == code).Key;
            Assert.Contains(extra, LobbyController.I.SelectedCards);
            dust = me.Dust + Game.I.Config.CardBreakPrice[Game.I.Config.Cards[code].Quality];
            lobby.Reply("SellExtraCards", () =>
            {
                LobbyController.I.SellAllExtraCards();
                SellConfirmationController.Instance.ConfirmButton2.onClick.Invoke();
            });
            Assert.Empty(lobby.Client.Log.Exceptions);
            Assert.Equal(dust, me.Dust);
            Assert.DoesNotContain(extra, me.Army.PlayerCards.Keys);
            Assert.DoesNotContain(Warbands(), w => w.Cards.Contains(extra));
            Assert.Equal(dust, (int)lobby.Profile["Dust"]);
            var stored = lobby.Profile["Warbands"]["Items"].Append(lobby.Profile["ArenaWarband"]).Append(lobby.Profile["PVEWarband"]);
            Assert.Equal(stored.Select(w => Ids(w["Cards"])), Warbands().Select(w => w.Cards));

            // What the player does not own is not sold.
            lobby.ServerLogs("SellGameItem refused", () => lobby.Emiter.SellItem(broken, GameItem.Type.UNIT));
            Assert.Equal(me.Coins, (int)lobby.Profile["Coins"]);
        }

        [Fact]
        public void Craft_UnitsAndCardsAreCraftedAtTheirTablesForDust()
        {
            using var lobby = new Lobby();
            var me = lobby.Me;
            lobby.Slide(LobbyController.I.ShowCraftList);
            var tile = Tiles<LobbyUnitInfoController>(CraftUnitListPageScroller.I.Grids[0])[0];
            var unit = tile.UnitCraft.GetComponent<CraftUnitController>();
            var table = CraftTableControll.Instance;
            // A tile shows its unit as a legend: the table does not craft what the dust does not pay for.
            unit.OnPointerClick(null);
            Assert.False(table.CraftButton.interactable);
            // Its quality button makes it common, which the table crafts.
            tile.ChangeQuality.onClick.Invoke();
            unit.OnPointerClick(null);
            int dust = me.Dust - Game.I.Config.UnitCraftPrice[Game.I.Config.Units[tile.UnitCode].Tier][Quality.Common];
            int units = me.Army.PlayerUnits.Count;
            lobby.Handled("PlayerCraftUnit", table.CraftButton.onClick.Invoke);
            Assert.Equal(dust, me.Dust);
            var crafted = me.Army.PlayerUnits.Values.Last();
            Assert.Equal(units + 1, me.Army.PlayerUnits.Count);
            Assert.Equal((tile.UnitCode, Quality.Common), (crafted.UnitCode, crafted.Quality));
            Assert.Equal(tile.UnitCode, (string)lobby.Profile["Army"]["PlayerUnits"][crafted.UniqId]["UnitCode"]);
            Assert.Equal(dust, (int)lobby.Profile["Dust"]);

            // The cards to craft: a tile shows its card at its table, which crafts it; then the screen closes.
            LobbyController.I.SwitchToCardList();
            var card = Tiles<CraftCardController>(CraftCardPageController.I.Grids[0])[0];
            card.GetComponent<Button>().onClick.Invoke();
            dust -= Game.I.Config.CardCraftPrice[Game.I.Config.Cards[card.CardCode].Quality];
            lobby.Handled("PlayerCraftCard", CraftCardTableControll.Instance.CraftButton.onClick.Invoke);
            Assert.Equal(dust, me.Dust);
            Assert.Equal(card.CardCode, me.Army.PlayerCards.Last().Value);
            Assert.Equal(card.CardCode, (string)lobby.Profile["Army"]["PlayerCards"][me.Army.PlayerCards.Last().Key]);
            Assert.Equal(dust, (int)lobby.Profile["Dust"]);
            lobby.Slide(LobbyController.I.CloseCardCraftScroll);
            Assert.False(CraftCardPageController.I.gameObject.activeSelf);
            Assert.Empty(lobby.Client.Log.Exceptions);

            // Nor does the server.
            lobby.ServerLogs("CraftUnit refused", () => lobby.Emiter.CraftUnit(tile.UnitCode, (int)Quality.Legend));
            Assert.Equal(units + 1, lobby.Profile["Army"]["PlayerUnits"].Count());
        }

        [Fact]
        public void Chest_OpeningGrantsItsContentsAndItsClickShowsTheNextChest()
        {
            using var lobby = new Lobby(player => player["Data"]["Inventory"]["Chests"]["chest2"] = "chest_wood");
            var me = lobby.Me;
            var chests = ChestsController.Instance;
            Assert.Equal("2", chests.CountChest.text);
            var chestId = me.Inventory.Chests.Keys.First();
            var before = lobby.Profile;
            // The chest screen's open button sends the request; the reply's handler ends in the opening
            // animation (no audio clip in the host), and the animation's event credits the rewards locally.
            lobby.Reply("ChestOpened", chests.OpenChestButton.onClick.Invoke);
            Assert.True(lobby.Client.RunUntil(() => chests.ChestIsOpen, 5));
            Assert.False(me.Inventory.Chests.ContainsKey(chestId));
            var after = lobby.Profile;
            Assert.Null(after["Inventory"]["Chests"][chestId]);
            Assert.True((int)after["Coins"] > (int)before["Coins"]);
            Assert.True((int)after["Dust"] > (int)before["Dust"]);
            Assert.True(after["Army"]["PlayerCards"].Count() > before["Army"]["PlayerCards"].Count());
            Assert.True((int)after["Experience"] > 0);
            Assert.Equal((int)after["Experience"], me.Experience);
            Assert.Equal(((int)after["Coins"], (int)after["Dust"]), (me.Coins, me.Dust));
            Assert.Equal(((JObject)after["Army"]["PlayerCards"]).Properties().Select(p => p.Name).OrderBy(k => k), me.Army.PlayerCards.Keys.OrderBy(k => k));
            Assert.Equal((int)after["Level"], me.Level);

            // The click that ends the opening puts the rewards away and shows the next chest, closed, with its open button.
            lobby.ClickAnywhere();
            Assert.False(chests.ChestIsOpen);
            Assert.True(chests.OpenChestButton.gameObject.activeSelf);
            Assert.Equal("1", chests.CountChest.text);
            Assert.True(lobby.Client.RunUntil(() => chests.PrizeRoot.childCount == 0, 5));
            Assert.Empty(lobby.Client.Log.Exceptions);
            // It opens the same way; after its click no chest is left to show.
            lobby.Reply("ChestOpened", chests.OpenChestButton.onClick.Invoke);
            Assert.True(lobby.Client.RunUntil(() => chests.ChestIsOpen, 5));
            Assert.Empty(me.Inventory.Chests);
            Assert.Empty(lobby.Profile["Inventory"]["Chests"]);
            lobby.ClickAnywhere();
            Assert.False(chests.OpenChestButton.gameObject.activeSelf);
            Assert.True(lobby.Client.RunUntil(() => chests.PrizeRoot.childCount == 0, 5));
            Assert.Empty(lobby.Client.Log.Exceptions);
        }

        [Fact]
        public void Quest_ADailyQuestIsReplacedByItsCardOnceEveryTwelveHours()
        {
            using var lobby = new Lobby();
            var me = lobby.Me;
            // The quests' button opens the window: a card per quest, the newest first; a replaceable quest's card shows its replace button.
            UnityEngine.Object.FindObjectOfType<WindowOpenerHelper>().Open();
            var window = DailyQuestWindowController.Instance;
            List<QuestCardController> Cards() => window.Grid.Cast<Transform>().Select(t => t.GetComponent<QuestCardController>()).ToList();
            var shown = me.Quests.Where(q => q.Current != null).OrderByDescending(q => q.Current.Date).Select(q => q.Current.QuestId).ToList();
            var card = Cards().First(c => c.ReplaceButton.gameObject.activeSelf);
            var replaced = shown[Cards().IndexOf(card)];
            Assert.True(Game.I.QuestData.QuestsTypes.First(t => t.Type == Game.I.QuestData.QuestsList.First(q => q.QuestId == replaced).Type).CanReplace);
            Assert.Empty(lobby.Reply("OnReplaceQuest", card.ReplaceButton.onClick.Invoke));
            var ids = me.Quests.Select(q => q.Current.QuestId).ToList();
            Assert.DoesNotContain(replaced, ids);
            Assert.Equal(ids.Count, ids.Distinct().Count());
            var slot = Assert.Single(me.Quests, q => q.LastQuestId == replaced);
            Assert.Equal(Game.I.QuestData.QuestsList.First(q => q.QuestId == replaced).Type, Game.I.QuestData.QuestsList.First(q => q.QuestId == slot.Current.QuestId).Type);
            Assert.True((DateTime.UtcNow - me.LastDailyQuestReplaceDate.ToUniversalTime()).Duration() < TimeSpan.FromMinutes(1));
            Assert.Equal(ids, lobby.Profile["Quests"].Select(q => (string)q["Current"]["QuestId"]));
            // The open window lists the new quest, and no card offers a replacement any more.
            var name = Helper.GetLocalizationString(Game.I.QuestData.QuestsList.First(q => q.QuestId == slot.Current.QuestId).QuestName);
            Assert.Contains(Cards(), c => c.QuestName.text == name);
            Assert.DoesNotContain(Cards(), c => c.ReplaceButton.gameObject.activeSelf);
            Assert.Empty(lobby.Client.Log.Exceptions);

            lobby.ServerLogs("ReplaceQuest refused", () => lobby.Emiter.ReplaceQuest(ids[0]));
            Assert.Equal(ids, lobby.Profile["Quests"].Select(q => (string)q["Current"]["QuestId"]));
        }

        [Fact]
        public void Profile_TheWindowSetsTheNameAndKamonAndRefusesAnEmptyName()
        {
            using var lobby = new Lobby();
            // The profile panel's click opens the window on its kamon page.
            PlayerProfileController.I.OnPointerClick(null);
            var window = ProfileWindowController.I;
            Assert.True(window.gameObject.activeSelf && window.PlayerKamonContent.activeSelf);
            Assert.Equal(lobby.Me.UserName, window.UserNameField.text);
            window.UserNameField.text = "";
            window.Apply();
            Assert.True(window.gameObject.activeSelf);

            // The background's next paint, then the name; Apply sends both and closes the window.
            window.Next((int)ProfileWindowController.SelectorType.Background);
            window.UserNameField.text = "Kenshin";
            Assert.Empty(lobby.Client.Log.Exceptions);
            Assert.Empty(lobby.Reply("OnSetName", window.Apply));
            Assert.False(WindowManager.Instance.WindowIsActive(WindowManager.WindowName.PlayerProfile));
            Assert.Equal(("Kenshin", "Shu"), (lobby.Me.UserName, lobby.Me.Kamon.BackgroundColor));
            Assert.Equal(("Kenshin", "Shu"), ((string)lobby.Profile["UserName"], (string)lobby.Profile["Kamon"]["BackgroundColor"]));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(lobby.Server.Log, "<- SetName"));
            Assert.Empty(lobby.Client.Log.Exceptions);
        }

        [Fact]
        public void Settings_TheWindowChangesTheMusicVolumeAndTheServerKeepsIt()
        {
            using var lobby = new Lobby();
            // The Escape key (SettingOpener) opens the panel under the menu's SettingsRoot.
            Input.Press(KeyCode.Escape);
            Assert.True(lobby.Client.RunUntil(() => Assets.Scripts.Controllers.UI.Setting.SettingController.Instance != null, 5));
            var settings = Assets.Scripts.Controllers.UI.Setting.SettingController.Instance;
            Assert.Same(MenuController.I.SettingsRoot, settings.transform.parent);
            Assert.Equal(0.5f, settings.MusicVolume.value);
            settings.MusicVolume.value = 0.2f;
            Assert.Equal(20, Game.I.Settings.MusicVolume);
            // Accept saves the settings and loads the menu again.
            lobby.Stored(s => (int)s["accounts"][lobby.Me.UserId]["profile"]["GameSettings"]["MusicVolume"] == 20, settings.Accept);
            Assert.True(lobby.Client.RunUntil(() => MainMenuController.I != null && !LoaderController.I.IsShow), lobby.Server.Log);
            Assert.Equal(20, Game.I.Settings.MusicVolume);
            Assert.Empty(lobby.Client.Log.Exceptions);
        }

        [Fact]
        public void CampaignProgress_IsSavedWithItsQuestAndReset()
        {
            using var lobby = new Lobby();
            var me = lobby.Me;
            int campaignId = me.Campaigns[0].CampaignId;
            var quest = Game.I.QuestData.QuestsList.First(q => q.ConditionType == Assets.Logic.LogicBushido.DailyQuests.QuestConditionType.CampaignProgress && q.CounterToComplete == 1);
            Assert.Contains(me.Quests, q => q.Current != null && q.Current.QuestId == quest.QuestId);
            int coins = me.Coins;
            // The second mission, which has no reward (a reward's window is queued on the battle's view, which the menu has not).
            Assert.Empty(lobby.Reply("CampaignProgressSaved", () => lobby.Emiter.SaveCampaignProgress(new SingleGameData(campaignId, 1, Dificulty.Normal))));
            Assert.Equal(new List<int> { 1 }, me.Campaigns[0].PassedMission);
            Assert.Equal(new List<int> { 1 }, lobby.Profile["Campaigns"][0]["PassedMission"].Select(x => (int)x));
            // The campaign quest was completed: its coins paid, its slot emptied.
            Assert.Equal(coins + quest.RewardData, me.Coins);
            Assert.Equal(me.Coins, (int)lobby.Profile["Coins"]);
            Assert.DoesNotContain(me.Quests, q => q.Current != null && q.Current.QuestId == quest.QuestId);

            lobby.Stored(s => !s["accounts"][me.UserId]["profile"]["Campaigns"][0]["PassedMission"].Any(), () => lobby.Emiter.ResetCampaignProgress(campaignId));
        }

        /// <summary>
        /// The arena: an account with legend units enough for it (their tiers above 9), two of them in
        /// its arena warband with the skirmish warband's cards, opens the arena screen, which offers the entry in its buy window; short of
        /// the fee the window sends nothing, with it the entry is bought and fills the screen; the arena
        /// button then searches an arena battle, and the rating window lists the players the profile
        /// came with. Another client with an entry is paired with it; this one surrenders, both get back
        /// to the menu, and the arena screen shows the loss.
        /// </summary>
        [Fact]
        public void Arena_AnEntryIsBoughtOnTheArenaScreenAndTheArenaButtonSearchesABattleWhoseLossTheScreenShows()
        {
            using var lobby = new Lobby(player =>
            {
                var units = (JObject)player["Data"]["Army"]["PlayerUnits"];
                for (int i = 4; i <= 6; i++) units["unit" + i] = units["unit1"].DeepClone();
                foreach (var unit in units.Properties()) unit.Value["Quality"] = (int)Quality.Legend;
                player["Data"]["ArenaWarband"]["UniqId"] = JArray.Parse("[{'Position':1,'UniqId':'unit1'},{'Position':4,'UniqId':'unit3'}]");
                player["Data"]["ArenaWarband"]["Cards"] = player["Data"]["Warbands"]["Items"][0]["Cards"].DeepClone();
                player["ArenaRating"] = JArray.Parse("[{'UserName':'Kenshin','WinCount':7},{'UserName':'Musashi','WinCount':5}]");
            });
            int fee = Game.I.Arena.EntranceFee.Coins, coins = lobby.Me.Coins;

            LobbyArenaController.Instance.Show();
            Assert.True(ArenaBuyWindow.Instance.gameObject.activeSelf);
            // Short of the fee (the coins set here alone), the window sends nothing.
            var coinsOfMe = typeof(PlayerData).GetProperty("Coins");
            coinsOfMe.SetValue(lobby.Me, fee - 1);
            ArenaBuyWindow.Instance.BuyButton.onClick.Invoke();
            coinsOfMe.SetValue(lobby.Me, coins);
            Assert.Empty(lobby.Client.Log.Exceptions);
            lobby.Reply("EnterOnArena", () => ArenaBuyWindow.Instance.BuyButton.onClick.Invoke());
            Assert.Single(Regex.Matches(lobby.Server.Log, "<- BuyArena"));
            Assert.Equal(coins - fee, lobby.Me.Coins);
            Assert.Equal(coins - fee, (int)lobby.Profile["Coins"]);
            Assert.Equal((0, 0), ((int)lobby.Profile["Arena"]["BattleCount"], lobby.Me.Arena.BattleCount));
            Assert.False(ArenaBuyWindow.Instance.gameObject.activeSelf);
            Assert.Equal("0", LobbyArenaController.Instance.BattleCount.text);

            GameObject.Find("ArenaButton").GetComponent<ConditionButton>().OnPointerClick(new PointerEventData(null));
            Assert.True(lobby.Client.RunUntil(() => lobby.Server.Log.Contains("<- FindGame"), 10), lobby.Server.Log);
            Assert.Equal(GameState.States.SearchApponent, GameState.Instance.State);
            Assert.Equal("0", GameObject.Find("ArenaButton").GetComponent<ArenaButtonUpdater>().Counter.text);

            MainMenuController.I.OpenArenaRating();
            var rows = ArenaRatingController.Instance.ListRoot;
            Assert.Equal(new[] { "Kenshin", "Musashi" }, Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).GetComponent<PlayerArenaRatingController>().UserName.text));
            lobby.Client.RunUntil(() => false, 0.5);
            Assert.Empty(lobby.Client.Log.Exceptions);

            // Another client with an entry (a host process, which buys its own) searches too and is
            // paired with this one; this one surrenders on its first turn.
            using var other = FollowedTests.FirstTurnAgainstAnotherClient(lobby.Client, lobby.Server, BattleType.Arena);
            Assert.Equal(BattleType.Arena, GameState.Instance.CurrentRoom.GameMode);
            string winner = GameState.Instance.CurrentRoom.GetAnotherUserId(lobby.Me.UserId);
            GameObject.Find("GameHUD").GetComponent<GameHUDController>().OnSurrendButtonClick();
            // The result window (in the arena, this side alone and no bonuses), then the quests; then the menu.
            Assert.True(lobby.Client.RunUntil(() => EndBattleWindowController.Instance != null && EndBattleWindowController.Instance.gameObject.activeSelf, 30), lobby.Server.Log);
            EndBattleWindowController.Instance.OkButton.onClick.Invoke();
            Assert.True(lobby.Client.RunUntil(() => DailyQuestWindowController.Instance != null && DailyQuestWindowController.Instance.gameObject.activeSelf), lobby.Server.Log);
            DailyQuestWindowController.Instance.CloseButton.onClick.Invoke();
            Assert.True(lobby.Client.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu" && !LoaderController.I.IsShow, 30), lobby.Server.Log);
            // The other, the winner, closes its own windows and leaves the room too.
            PvpTests.Logged(lobby.Client, lobby.Server, $"{winner} left the room");

            // The arena screen shows the loss the server counted: no win, the first of the three skulls crossed.
            Assert.Equal((1, 0, 1), ((int)lobby.Profile["Arena"]["BattleCount"], (int)lobby.Profile["Arena"]["WinCount"], (int)lobby.Profile["Arena"]["LoseCount"]));
            Assert.Equal((1, 0, 1), (lobby.Me.Arena.BattleCount, lobby.Me.Arena.WinCount, lobby.Me.Arena.LoseCount));
            LobbyArenaController.Instance.Show();
            var skulls = LobbyArenaController.Instance.SkullGrid.transform;
            Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => skulls.GetChild(i).gameObject.GetChildByName("Cross").activeSelf));
            Assert.Equal("0", LobbyArenaController.Instance.BattleCount.text);
            Assert.Equal(1, (int)lobby.Server.Accounts()[winner]["profile"]["Arena"]["WinCount"]);
            Assert.Empty(lobby.Client.Log.Exceptions);
            Assert.DoesNotContain("Exception", other.Output);
        }

        /// <summary>
        /// The replays: a battle against another client (a host process), where this client's first
        /// unit moves and it then surrenders, is saved on the client by the result window's button; the
        /// replay list's own replays send it through the edit window; the newest list shows it (its
        /// page count from ReplayCount); a vote goes through the rating window; the sort tabs switch the
        /// list to the popular replays and back to the newest; and the fetched replay
        /// plays in the GameReplay scene to its end, where the rating window opens.
        /// </summary>
        [Fact]
        public void Replays_ABattleSavedOnTheClientIsSentListedByItsSortTabsVotedOnAndPlayed()
        {
            using var lobby = new Lobby();
            using var other = FollowedTests.FirstTurnAgainstAnotherClient(lobby.Client, lobby.Server);
            var room = GameState.Instance.CurrentRoom;
            var map = GameState.Instance.DynamycMap;
            var unit = map.GetUnitHex(room.GetSelectedUnit.UniqId);
            var to = room.GetAvailableMoveHexes().First(h => !map.IsUnitOnHex(h));
            FollowedTests.Click(unit);
            FollowedTests.Click(to);
            FollowedTests.Click(to);
            PvpTests.Logged(lobby.Client, lobby.Server, $@"action {(int)ActionType.UnitMove} \S+ confirmed");
            Assert.True(lobby.Client.RunUntil(FollowedTests.Played), lobby.Server.Log);
            GameObject.Find("GameHUD").GetComponent<GameHUDController>().OnSurrendButtonClick();
            Assert.True(lobby.Client.RunUntil(() => EndBattleWindowController.Instance != null && EndBattleWindowController.Instance.gameObject.activeSelf, 30), lobby.Server.Log);
            EndBattleWindowController.Instance.SaveReplayButton.onClick.Invoke();
            EndBattleWindowController.Instance.OkButton.onClick.Invoke();
            Assert.True(lobby.Client.RunUntil(() => DailyQuestWindowController.Instance != null && DailyQuestWindowController.Instance.gameObject.activeSelf), lobby.Server.Log);
            DailyQuestWindowController.Instance.CloseButton.onClick.Invoke();
            Assert.True(lobby.Client.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu" && !LoaderController.I.IsShow, 30), lobby.Server.Log);
            Assert.Empty(lobby.Client.Log.Exceptions);

            // The own replays: the one saved, sent through the edit window.
            MenuController.I.ShowReplayListWindow();
            var list = ReplayWindowController.Instance;
            // A click on a sort tab flips its toggle (as Toggle.OnPointerClick does); the tabs are one group.
            void Press(ReplayMetaData.SortType tab) => list.WindowTypeButtons[(int)tab].isOn = !list.WindowTypeButtons[(int)tab].isOn;
            Press(ReplayMetaData.SortType.Self);
            var row = list.Grid.transform.GetChild(0).GetComponent<ReplayElementController>();
            Assert.True(row.gameObject.activeSelf);
            Assert.False(list.Grid.transform.GetChild(1).gameObject.activeSelf);
            list.EditButton.onClick.Invoke();
            lobby.Stored(s => s["replays"] != null && s["replays"].Count() == 1, () => ReplayEditWindowController.Instance.Confirm.onClick.Invoke());
            var stored = lobby.Store["replays"][0];
            Assert.Equal(lobby.Me.UserId, (string)stored["userId"]);
            Assert.Empty(lobby.Client.Log.Exceptions);

            // The newest: it is listed on one page; a vote of 4 stars.
            Assert.Empty(lobby.Reply("ReplayCount", () => Press(ReplayMetaData.SortType.New)));
            Assert.Equal(1, list.PageParent.childCount);
            Assert.Contains(lobby.Me.UserName, row.RightName.text);
            row.ShowRatingWindow();
            ReplayRaitingWindowController.Instance.SetRaiting((int)VoteData.Values.Artful);
            lobby.Stored(s => (int?)s["replays"][0]["votes"][lobby.Me.UserId] == (int)VoteData.Values.Artful, () => ReplayRaitingWindowController.Instance.ConfirmButton.onClick.Invoke());
            Assert.Empty(lobby.Client.Log.Exceptions);

            // The popular tab lists the popular replays, the new tab the newest again; the tab pressed is the one on.
            foreach (var tab in new[] { ReplayMetaData.SortType.Popular, ReplayMetaData.SortType.New })
            {
                int asked = Regex.Matches(lobby.Server.Log, $"<- GetReplay {{\"SortType\":{(int)tab},").Count;
                Assert.Empty(lobby.Reply("GetReplays", () => Press(tab)));
                Assert.Equal(asked + 1, Regex.Matches(lobby.Server.Log, $"<- GetReplay {{\"SortType\":{(int)tab},").Count);
                Assert.Equal(new[] { tab }, Enum.GetValues<ReplayMetaData.SortType>().Where(t => list.WindowTypeButtons[(int)t].isOn));
                Assert.True(row.gameObject.activeSelf);
            }

            // Fetched, it plays in the GameReplay scene to its end, where the rating window opens again.
            Assert.Empty(lobby.Reply("GetReplay", () => list.LoadDisplay.onClick.Invoke()));
            Assert.True(lobby.Client.RunUntil(() => GameState.Instance.State == GameState.States.Replay), lobby.Server.Log);
            Assert.Equal("GameReplay", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Contains(ReplayWindowController.CurrentReplay.HoldersList.SelectMany(h => h.Animations), a => a.AnimationType == Assets.Logic.LogicBushido.Views.AnimationType.Move);
            ReplayViewController.Instance.PlayButton.onClick.Invoke();
            Assert.True(lobby.Client.RunUntil(() => ReplayRaitingWindowController.Instance != null && ReplayRaitingWindowController.Instance.gameObject.activeSelf, 30));
            Assert.Contains(lobby.Me.UserName, ReplayRaitingWindowController.Instance.VSText.text);
            Assert.Empty(lobby.Client.Log.Exceptions);
        }

        [Fact]
        public void Review_IsSentFromTheForm()
        {
            using var lobby = new Lobby();
            var form = ReviewForm.I;
            form.Toggle();
            form.SubjectField.text = "Subject";
            // Without a message nothing is sent, and the form stays open.
            form.Send();
            Assert.True(form.IsActive);
            form.MessageField.text = "Message";
            lobby.Stored(s => s["reviews"] != null, form.Send);
            var review = Assert.Single(lobby.Store["reviews"]);
            Assert.Equal((lobby.Me.UserId, "Subject", "Message"), ((string)review["userId"], (string)review["subject"], (string)review["message"]));
            Assert.Equal(SystemInfoData.Instance.ProcessorCount, (int)review["system"]["ProcessorCount"]);
            Assert.False(form.IsActive);
            Assert.Empty(lobby.Client.Log.Exceptions);
        }

        [Fact]
        public void Achievements_StatsAreSavedAndARewardPaidOnce()
        {
            using var lobby = new Lobby();
            lobby.Me.AchievementsStats.KillByMelee = 7;
            lobby.Me.AchievementsStats._1vs3 = true;
            Assert.Empty(lobby.Reply("AchievementProgressSaved", () => lobby.Emiter.ChangeAchievementStat(lobby.Me.AchievementsStats)));
            Assert.Equal(7, (int)lobby.Profile["AchievementsStats"]["KillByMelee"]);
            Assert.True((bool)lobby.Profile["AchievementsStats"]["_1vs3"]);

            // Two unlocked at once: both rewards are paid.
            var achievements = Game.I.Config.Achievements.Take(2).ToList();
            int coins = lobby.Me.Coins + achievements.Sum(a => a.Value.CoinsCount);
            lobby.Reply("AchievementReward", () => lobby.Emiter.UnlockAchievement(achievements.Select(a => a.Key).ToList()));
            Assert.Empty(lobby.Client.Log.Exceptions);
            Assert.Equal(coins, lobby.Me.Coins);
            Assert.Equal(coins, (int)lobby.Profile["Coins"]);
            Assert.Equal(achievements.Select(a => a.Key), lobby.Profile["AchievementReward"].Select(x => (int)x));
            lobby.ServerLogs("UnlockAchievement refused", () => lobby.Emiter.UnlockAchievement(new List<int> { achievements[0].Key }));
            Assert.Equal(coins, (int)lobby.Profile["Coins"]);
        }

        [Fact]
        public void Achievements_TheWindowListsTheAccountsAchievements()
        {
            using var lobby = new Lobby(player => player["Data"]["AchievementsStats"]["TotalDamageDealed"] = 120);
            // The achievements button (WindowOpenerHelper) opens the window: three cards a page, in the static data's order.
            UnityEngine.Object.FindObjectOfType<WindowOpenerHelper>().OpenAchievementWindow();
            var window = AchievementWindowController.Instance;
            Assert.True(window.gameObject.activeSelf);
            var cards = Enumerable.Range(0, window.Grid.childCount).Select(i => window.Grid.GetChild(i).GetComponent<AchievementCardController>()).ToList();
            var achievements = Game.I.Config.Achievements.Keys.ToList();
            Assert.Equal(achievements.Take(3).Select(a => $"ach_{a:00}_name"), cards.Select(c => c.QuestName.text));
            Assert.EndsWith(": 120/500", cards[0].Progress.text);
            Assert.Equal(Game.I.Config.Achievements[achievements[0]].CoinsCount.ToString(), cards[0].RewardCount.text);
            Assert.False(cards[0].Complete.activeSelf);
            window.NextPage();
            Assert.Equal(achievements.Skip(3).Select(a => $"ach_{a:00}_name"), cards.Where(c => c.gameObject.activeSelf).Select(c => c.QuestName.text));
            window.CloseButton.onClick.Invoke();
            Assert.False(WindowManager.Instance.WindowIsActive(WindowManager.WindowName.Achievements));
            Assert.Empty(lobby.Client.Log.Exceptions);
        }

        [Fact]
        public void GuideBook_OpensOnTheScreensPageTurnsToAContentsEntryAndTurnsPages()
        {
            using var lobby = new Lobby();
            // The guide's button (GuideOpener, or its H key) opens the book at the main screen's page.
            UnityEngine.Object.FindObjectOfType<Assets.Scripts.Controllers.UI.GuideScripts.GuideOpener>().Open();
            var book = GuideBookController.Instance;
            Assert.True(book.gameObject.activeSelf);
            Assert.Equal(20, book.Flipper.GetCurrentPage());
            // Its contents list fills as it starts; an entry's button turns to its page.
            lobby.Client.RunUntil(() => false, 0.1);
            var entry = book.gameObject.GetChildByName("LeftContents").transform.GetChild(1).gameObject;
            entry.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal(entry.GetChildByName("PageNumber").GetComponent<UnityEngine.UI.Text>().text, book.Flipper.GetCurrentPage().ToString());
            Assert.Equal(4, book.Flipper.GetCurrentPage());
            // The next and previous buttons turn a page (a spread of two) right and left.
            book.FlipNext.onClick.Invoke();
            Assert.Equal(6, book.Flipper.GetCurrentPage());
            book.FlipPrev.onClick.Invoke();
            book.FlipPrev.onClick.Invoke();
            Assert.Equal(2, book.Flipper.GetCurrentPage());
            // Guide page 10 is left out of the book, so the right list's entry for page 11 turns to page 20,
            // where the main screen's page opened.
            var right = book.gameObject.GetChildByName("RightContents").transform;
            var page11 = Enumerable.Range(0, right.childCount).Select(i => right.GetChild(i).gameObject)
                .Single(e => e.GetChildByName("Description").GetComponent<UnityEngine.UI.Text>().text == Helper.GetLocalizationString("guide11_title01"));
            page11.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal("20", page11.GetChildByName("PageNumber").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(20, book.Flipper.GetCurrentPage());
            book.CloseButton.onClick.Invoke();
            Assert.False(WindowManager.Instance.WindowIsActive(WindowManager.WindowName.GuideBook));
            Assert.Empty(lobby.Client.Log.Exceptions);
        }
    }
}
