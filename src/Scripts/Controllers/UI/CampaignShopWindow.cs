/*
 * Runs the campaign shop window. When the window awakes, it builds a list of revive offers and a
 * fixed set of token cards. Revive offers come from the campaign helper's dead units and from
 * mission units the dynamic map reports as dead. The list is shown three items per page through
 * cached slot controllers. Buy checks coins, applies the effect, charges the cost, and then
 * re-evaluates affordability and refills the visible slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Data;
using Assets.Scripts.Tools;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CampaignShopWindow : BaseWindowController
    {
        public GameObject ShopCardPrefab;
        public Transform Grid;
        public static CampaignShopWindow Instance;
        public Button CloseButton;
        /// <summary>
        /// The room is the current room cast to SinglePlayerRoom, so it is null outside
        /// single-player rooms.
        /// </summary>
        private SinglePlayerRoom _room;
        List<CampaignShopItem> _items = new List<CampaignShopItem>();
        public Text CoinsText;

        private int _currentPage = 0;
        private int _maxPage = 0;
        /// <summary>
        /// Each token code is also used as its price key in CampaignShopPrices.
        /// </summary>
        private string[] _tokens = {
            "tokenboiler", "tokenarmor", "tokenheal", "tokenmoral"
        };
        /// <summary>
        /// Three reusable slots; the page size of 3 is repeated in InitItems,
        /// InstantiateCachObjects and Fill.
        /// </summary>
        CampaignShopCardController[] _cachCards = new CampaignShopCardController[3];

        private void Awake()
        {
            try
            {
                Instance = this;
                gameObject.SetActive(false);
                CloseButton.onClick.AddListener(() =>
                {
                    PlayApplyAudio();
                    Hide();
                });
                // Items are built only here, so Show refills the slots from this list without
                // rebuilding it.
                InitItems();
                InstantiateCachObjects();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        private void InitItems()
        {
            //Ресуррект юнитов
            _items.Clear();
            _room = null;
            _room = GameState.Instance.CurrentRoom as SinglePlayerRoom;
            List<UnitDynamicData> deadUnits = new List<UnitDynamicData>();
            if (_room != null)
            {
                if(_room.CampaignHelper.DeadUnits != null)
                    deadUnits.AddRange(_room.CampaignHelper.DeadUnits);

                foreach (var unit in _room.CampaignHelper.CurrentMission.PlayerData.Units)
                {
                    // Mission units that the map reports as dead are added to the helper's
                    // DeadUnits list as further revive offers.
                    if (GameState.Instance.DynamycMap.IsUnitDie(unit.Value.UnitDynamic.UniqId))
                        deadUnits.Add(unit.Value.UnitDynamic);
                }

                //Монетки
                CoinsText.text = _room.CampaignHelper.Coins.ToString();
            }

            foreach (UnitDynamicData unit in deadUnits)
            {
                CampaignShopItem shopItem = new CampaignShopItem();
                shopItem.ItemType = ItemType.ReviveUnit;
                shopItem.Unit = unit;
                // Every revive offer costs the same "revive" price.
                shopItem.Cost = Game.I.Config.CampaignShopPrices["revive"];
                _items.Add(shopItem);
            }

            //Токены
            foreach (var tokencode in _tokens)
            {
                CampaignShopItem shopItem = new CampaignShopItem();
                shopItem.ItemType = ItemType.Card;
                shopItem.CardCode = tokencode;
                shopItem.Cost = Game.I.Config.CampaignShopPrices[tokencode];
                _items.Add(shopItem);
            }

            // CheckCoins reads the room's CampaignHelper, so it is skipped when there is no
            // single-player room.
            if (_room != null)
                CheckCoins();
            // Index of the last page. For example, 2 dead units plus 4 tokens gives 6 items, so
            // ceil(6/3) - 1 = 1 and pages 0 and 1 exist; with 7 items the result is 2.
            _maxPage = (int)Math.Ceiling((double)(_items.Count) / 3) - 1;
        }

        public void Buy(CampaignShopItem item)
        {
            // Purchases need both the item's canBuy flag and enough coins for its cost.
            if (item.canBuy && _room.CampaignHelper.HaveCoins(item.Cost))
            {
                switch (item.ItemType)
                {
                    case ItemType.Card:
                        // A token card is added to the first unit in the mission's player data.
                        _room.CampaignHelper.CurrentMission.PlayerData.Units.First().Value.UnitDynamic.AddUnitCard(item.CardCode);
                        break;
                    case ItemType.ReviveUnit:
                        CampaignData.CampainUnitData res = new CampaignData.CampainUnitData();
                        res.UnitDynamic = item.Unit;
                        // The revived unit is wrapped in new CampainUnitData at hex (0, 0) before
                        // being handed to ReviveUnit.
                        res.UnitHex = new global::Assets.Logic.LogicBushido.Map.Hex(0, 0);
                        _room.CampaignHelper.ReviveUnit(res);
                        // A revive offer becomes unbuyable after use, while token offers stay
                        // available.
                        item.canBuy = false;
                        break;
                    default:
                        break;
                }

                // The cost is charged only after the effect has been applied.
                _room.CampaignHelper.Transaction(item.Cost);
            }
            // The refresh runs even when the purchase was refused.
            CheckCoins();
            Fill();
        }

        /// <summary>
        /// This method only clears canBuy and never sets it back, so an item that was once
        /// unaffordable stays unbuyable for the life of this list.
        /// </summary>
        private void CheckCoins()
        {
            foreach (var item in _items)
            {
                if (!_room.CampaignHelper.HaveCoins(item.Cost))
                {
                    item.canBuy = false;
                }
            }

            CoinsText.text = _room.CampaignHelper.Coins.ToString();
        }

        private void InstantiateCachObjects()
        {
            Helper.DeleteAllChild(Grid.gameObject);

            for (int i = 0; i < 3; i++)
            {
                _cachCards[i] = Instantiate(ShopCardPrefab).GetComponent<CampaignShopCardController>();
                _cachCards[i].transform.SetParent(Grid);
                // SetParent keeps world scale by default, so the local scale is reset to 1
                // afterwards.
                _cachCards[i].transform.localScale = new Vector3(1, 1);
            }
        }

        public override void Show()
        {
            try
            {
                Fill();
                base.Show();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        private void Fill()
        {
            for (int i = 0; i < 3; i++)
            {
                // Maps a page and slot to an item index; for example, page 1, slot 2 gives index
                // 5.
                int searchIndex = _currentPage * 3 + i;
                if (_items.Count > searchIndex)
                {
                    _cachCards[i].gameObject.SetActive(true);
                    _cachCards[i].Init(_items[searchIndex]);
                }
                else
                {
                    // Slots beyond the end of the item list are hidden on the last page.
                    _cachCards[i].gameObject.SetActive(false);
                }
            }
        }

        public void NextPage()
        {
            // With no items, _maxPage is -1, so the shop never advances to another page.
            if (_currentPage < _maxPage)
            {
                _currentPage++;
                Fill();
            }
        }

        public void PrevPage()
        {
            if (_currentPage > 0)
            {
                _currentPage--;
                Fill();
            }
        }
    }
}
