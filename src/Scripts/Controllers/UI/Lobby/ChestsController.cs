/*
 * Runs the lobby chest panel: it shows the first chest in the player's inventory, asks for it to
 * be opened, then lays out the returned rewards and credits them to the local player data.
 * OpenChest blocks input, sends the open request and removes the chest locally. OnChestOpened
 * receives the chest data, stores it in _currentChest and starts the open animation.
 * ChangeOpenState reads that stored data, so it must run after OnChestOpened. It builds one tile
 * per reward or reward group and registers a global click that clears the tiles, lifts the input
 * block and calls CheckState to show the next chest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Shop;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers.UI.Shop;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class ChestsController : MonoBehaviour
    {
        /// <summary>
        /// Shown only while at least one chest remains, together with ChestImage, OpenChestButton
        /// and Counter.
        /// </summary>
        public GameObject ChestBackgrounElement;

        public Image ChestImage;
        /// <summary>
        /// CloseChestObject and OpenChestObject are kept mutually exclusive through the ChestIsOpen
        /// setter.
        /// </summary>
        public Image CloseChestObject;

        public Image OpenChestObject;

        /// <summary>
        /// Tile prefabs for single rewards; each gets a fixed offset from its mark in
        /// ChangeOpenState.
        /// </summary>
        public GameObject KamonItemPrefab;
        public GameObject PaintItemPrefab;
        public GameObject ExperienceItemPrefab;
        public GameObject CoinsItemPrefab;

        public GameObject BoosterUnitPrefab;
        public GameObject BoosterCardPrefab;
        public GameObject UnitPrefab;
        public GameObject CardPrefab;
        public GameObject DustPrefab;

        /// <summary>
        /// Tile prefabs for combined reward groups, one tile standing for a whole group of coins
        /// and boosters.
        /// </summary>
        public GameObject PackCoinsPrefab;
        public GameObject PackBoosterCoinsPrefab;

        public Animator ChestAnimator;
        public RectTransform PrizeRoot;

        /// <summary>
        /// The n-th displayed reward flies to Marks[n], so this list needs an entry for every tile
        /// one chest can produce.
        /// </summary>
        public List<RectTransform> Marks;
        public GameObject Counter;
        public Text CountChest;
        public Image Shadow;
        public Button OpenChestButton;
        private GameAudioSourceController _openBoosterAudio;
        private bool _chestIsOpen;
        /// <summary>
        /// Set by OnChestOpened and read by ChangeOpenState; holds the data of the chest being
        /// shown.
        /// </summary>
        private OpenChestData _currentChest;

        /// <summary>
        /// Rewards already given a tile in the current opening; it lets each combined group appear
        /// only once.
        /// </summary>
        private readonly List<OpenChestData.RewardData> _initedRewards = new List<OpenChestData.RewardData>();

        public bool ChestIsOpen
        {
            get
            {
                return _chestIsOpen;
            }
            // Setting the flag also swaps the visible chest image, so assigning it is enough to
            // switch the closed and open views.
            set
            {
                _chestIsOpen = value;

                CloseChestObject.gameObject.SetActive(!_chestIsOpen);
                OpenChestObject.gameObject.SetActive(_chestIsOpen);
            }
        }

        public static ChestsController Instance { get; private set; }

        void Awake()
        {
            Instance = this;
            // CheckState runs before the audio source is added; it does not touch the audio.
            CheckState();
            _openBoosterAudio = gameObject.AddComponent<GameAudioSourceController>().Init("busters", AudioType.EffectOnce);
        }

        public void OpenChest()
        {
            // With no chests this does nothing, leaving the button and the input block unchanged.
            if (Game.I.Me.Inventory.Chests.Count == 0)
            {
                return;
            }

            // The first entry's key is sent as the chest id; CheckState uses the same first
            // entry's value to pick images.
            var chestId = Game.I.Me.Inventory.Chests.First().Key;

            // Input stays blocked until the click handler registered in ChangeOpenState turns it
            // off.
            Helper.SetGlobalRaycastBlock(true);

            OpenChestButton.gameObject.SetActive(false);

            GameState.Instance.Emiter.OpenChest(chestId);

            // Removing the chest here means the later CheckState call shows the next chest and the
            // lowered count.
            Game.I.Me.Inventory.Chests.Remove(chestId);
        }

        public void OnChestOpened(OpenChestData chestData)
        {
            _currentChest = chestData;

            _openBoosterAudio.PlayRandom();

            // Killing running tweens first lets the new fade start from the current alpha without
            // fighting an earlier fade.
            Shadow.DOKill();
            Shadow.DOFade(0.8f, 1.1f);

            // ChangeOpenState sets this back to false, so the flag is true only during the
            // opening.
            ChestAnimator.SetBool("isOpen", true);

            ShoopController.Instance.HideAllInMiddle();
        }

        /// <summary>
        /// Refreshes the panel from the inventory: it shows or hides the chest widgets, picks
        /// sprites for the first chest and updates the counter.
        /// </summary>
        public void CheckState()
        {
            ChestBackgrounElement.SetActive(Game.I.Me.Inventory.Chests.Count > 0);
            ChestImage.gameObject.SetActive(Game.I.Me.Inventory.Chests.Count > 0);
            OpenChestButton.gameObject.SetActive(Game.I.Me.Inventory.Chests.Count > 0);
            Counter.SetActive(Game.I.Me.Inventory.Chests.Count > 0);

            if (Game.I.Me.Inventory.Chests.Count > 0)
            {
                var chest = Game.I.Me.Inventory.Chests.First().Value;

                // Chests with no image entry keep whatever sprites were last assigned.
                if (Game.I.ChestsImages.ContainsKey(chest))
                {
                    var spriteClosed = BushidoAssetManager.Instance.GetSprite(Game.I.ChestsImages[chest]);
                    // For a base image name X, the open and closed sprites are looked up as X_open
                    // and X_closed.
                    var spriteOpen = BushidoAssetManager.Instance.GetSprite(Game.I.ChestsImages[chest] + "_open");
                    var spriteClosed2 = BushidoAssetManager.Instance.GetSprite(Game.I.ChestsImages[chest] + "_closed");

                    // Each sprite is applied only when found, so a missing variant keeps the
                    // previous sprite.
                    if (spriteClosed != null)
                    {
                        ChestImage.sprite = spriteClosed;
                    }

                    if (spriteOpen != null)
                    {
                        OpenChestObject.sprite = spriteOpen;
                    }

                    if (spriteClosed2 != null)
                    {
                        CloseChestObject.sprite = spriteClosed2;
                    }
                }

                CountChest.text = Game.I.Me.Inventory.Chests.Count.ToString();

                // Resets to the closed view for the next chest.
                ChestIsOpen = false;
            }
            else
            {
                // Both images are hidden directly, because the ChestIsOpen setter would always
                // show one of them.
                CloseChestObject.gameObject.SetActive(false);
                OpenChestObject.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Turns the chest data into reward tiles, credits each reward to the player and sets up
        /// the click that dismisses them.
        /// </summary>
        public void ChangeOpenState()
        {
            ChestIsOpen = true;
            ChestAnimator.SetBool("isOpen", false);

            // Cleared so that groups seen in a previous opening do not hide this chest's groups.
            _initedRewards.Clear();
            
            // The shuffled order decides which mark each tile lands on.
            _currentChest.Rewards.Shuffle();

            // Counts shown tiles only; skipped group members do not advance it.
            int i = 0;
            var rewardTypes = new Dictionary<GameObject, ShowPackType>();

            foreach (var reward in _currentChest.Rewards)
            {
                // The first reward of a combined group stands for the whole group. Example:
                // rewards [Coins 100 in BusterCoins, Booster in BusterCoins, Coins 50 ungrouped]
                // give two tiles, with i taking the values 0 and 1.
                if (reward.Combined != OpenChestData.CombinedElements.None &&
                    _initedRewards.Any(x => x.Combined == reward.Combined))
                {
                    continue;
                }

                _initedRewards.Add(reward);

                // Offset added to the mark position; it stays zero for tiles with no offset.
                var vec = Vector3.zero;
                GameObject rewardGO = null;

                switch (reward.Combined)
                {
                    case OpenChestData.CombinedElements.None:
                        switch (reward.Type)
                        {
                            case OpenChestData.RewardType.Coins:
                                {
                                    // Data must convert to an int; the amount is added onto the
                                    // current coin balance.
                                    var value = Convert.ToInt32(reward.Data);

                                    rewardGO = Instantiate(CoinsItemPrefab);
                                    rewardGO.transform.FindChild("Count").GetComponent<Text>().text = value.ToString();
                                    Game.I.Me.SetCoins(value + Game.I.Me.Coins);
                                }
                                break;

                            case OpenChestData.RewardType.Experience:
                                rewardGO = Instantiate(ExperienceItemPrefab);
                                rewardGO.transform.FindChild("Count").GetComponent<Text>().text = reward.Data.ToString();
                                // Experience only shows its amount and refreshes the profile
                                // panel.
                                PlayerProfileController.I.UpdateControll();
                                break;

                            case OpenChestData.RewardType.Kamon:
                                var kamonId = reward.Data.ToString();
                                Game.I.Me.Inventory.Kamons.Add(kamonId);
                                rewardGO = Instantiate(KamonItemPrefab);
                                // The kamon config entry is found by id, and its icon name with
                                // the "kamon_item_" prefix picks the sprite.
                                rewardGO.GetComponent<Image>().sprite = BushidoAssetManager.Instance.GetSprite("kamon_item_" + Game.I.Config.Kamons.Find(x => x.id == kamonId).IconName);
                                vec = new Vector3(14, -20);
                                break;

                            case OpenChestData.RewardType.Paint:
                                var paitnId = reward.Data.ToString();
                                Game.I.Me.Inventory.Paints.Add(paitnId);
                                rewardGO = Instantiate(PaintItemPrefab);
                                // The paint's hex colour is parsed and used as the red-channel
                                // colour of the tile's mask.
                                var color = Helper.Parse(Game.I.Config.Paints[paitnId].HexColor);
                                rewardGO.GetComponent<ImageMaskColorChanger>().SetRedChannelColor(color);
                                vec = new Vector3(-6, -26);
                                break;

                            case OpenChestData.RewardType.Booster:
                                // Booster, Unit and Card rewards carry JSON in Data.
                                var boosterData = JsonUtility.FromJson<BoosterData>(reward.Data.ToString());
                                Game.I.Me.Inventory.Boosters.Add(boosterData);
                                switch (boosterData.BoosterType)
                                {
                                    case BoosterType.Unit:
                                        rewardGO = Instantiate(BoosterUnitPrefab);
                                        vec = new Vector3(-86, 86);
                                        break;

                                    case BoosterType.Order:
                                        rewardGO = Instantiate(BoosterCardPrefab);
                                        vec = new Vector3(-25, 115);
                                        break;
                                }

                                // Booster tiles are recorded so the dismiss click can play the
                                // shop animation: unit boosters use Booster, order boosters use
                                // Pack.
                                rewardTypes.Add(rewardGO, boosterData.BoosterType == BoosterType.Unit
                                    ? ShowPackType.Booster
                                    : ShowPackType.Pack);
                                break;

                            case OpenChestData.RewardType.Unit:
                                var unitData = JsonUtility.FromJson<UnitDynamicData>(reward.Data.ToString());
                                Game.I.Me.Army.PlayerUnits.Add(unitData.UniqId, unitData);
                                rewardGO = Instantiate(UnitPrefab);
                                rewardGO.GetComponent<ShopUnitPrizeController>().Init(unitData.UniqId);
                                // The Vector2 widens to a Vector3 with z = 0.
                                vec = new Vector2(16, -28);
                                break;

                            case OpenChestData.RewardType.Card:
                                var cardData = JsonUtility.FromJson<OpenChestData.RewardCardData>(reward.Data.ToString());
                                Game.I.Me.Army.PlayerCards.Add(cardData.CardId, cardData.CardCode);
                                rewardGO = Instantiate(CardPrefab);
                                rewardGO.GetComponent<ShopCardPrizeController>().Init(cardData.CardCode);
                                vec = new Vector2(28, 60);
                                break;

                            case OpenChestData.RewardType.Dust:
                                {
                                    var value = Convert.ToInt32(reward.Data);

                                    rewardGO = Instantiate(DustPrefab);
                                    rewardGO.transform.FindChild("Count").GetComponent<Text>().text = value.ToString();
                                    Game.I.Me.SetDust(value + Game.I.Me.Dust);
                                }
                                break;
                        }
                        break;

                    case OpenChestData.CombinedElements.BusterCoins:

                        // Every coin reward in this group is summed and credited at once. Example:
                        // 100 and 50 give 150, which is added and shown. All of the group's
                        // boosters are added too.
                        rewardGO = Instantiate(PackCoinsPrefab);
                        vec = new Vector2(-75, 107);
                        var coinsCount =
                            _currentChest.Rewards.Where(x =>
                                x.Combined == reward.Combined && x.Type == OpenChestData.RewardType.Coins)
                                .Sum(x => Convert.ToInt32(x.Data));
                        Game.I.Me.SetCoins(Game.I.Me.Coins + coinsCount);

                        var enumerable =
                            _currentChest.Rewards.Where(
                                x => x.Combined == reward.Combined && x.Type == OpenChestData.RewardType.Booster).Select(x => JsonUtility.FromJson<BoosterData>(x.Data.ToString())).ToList();
                        Game.I.Me.Inventory.Boosters.AddRange(enumerable);
                        rewardGO.transform.FindChild("Count").GetComponent<Text>().text = coinsCount.ToString();
                        rewardTypes.Add(rewardGO, ShowPackType.Booster);

                        break;

                    case OpenChestData.CombinedElements.BusterPackCoins:

                        // Same as BusterCoins, but the tile is marked BoosterPack so dismissal
                        // plays both the booster and the order animation.
                        rewardGO = Instantiate(PackBoosterCoinsPrefab);
                        vec = new Vector2(-25, 80);
                        coinsCount =
                            _currentChest.Rewards.Where(x =>
                                x.Combined == reward.Combined && x.Type == OpenChestData.RewardType.Coins)
                                .Sum(x => Convert.ToInt32(x.Data));
                        Game.I.Me.SetCoins(Game.I.Me.Coins + coinsCount);

                        enumerable =
                            _currentChest.Rewards.Where(
                                x => x.Combined == reward.Combined && x.Type == OpenChestData.RewardType.Booster).Select(x => JsonUtility.FromJson<BoosterData>(x.Data.ToString())).ToList();
                        Game.I.Me.Inventory.Boosters.AddRange(enumerable);
                        rewardGO.transform.FindChild("Count").GetComponent<Text>().text = coinsCount.ToString();
                        rewardTypes.Add(rewardGO, ShowPackType.BoosterPack);

                        break;
                }

                // Parenting with worldPositionStays false, then zeroing the position, starts every
                // tile at PrizeRoot's origin.
                rewardGO.transform.SetParent(PrizeRoot, false);
                rewardGO.transform.localPosition = Vector3.zero;

                // The target is the mark's anchored position plus the offset, with z = 1. Example:
                // a mark at (200, 0) with the kamon offset (14, -20) gives (214, -20, 1). Once the
                // move ends, the Count text fades in.
                rewardGO.transform.DOLocalMove(new Vector3(Marks[i].anchoredPosition.x + vec.x, Marks[i].anchoredPosition.y + vec.y, 1), 0.6f).OnComplete(() =>
                {
                    var textGo = rewardGO.transform.FindChild("Count");

                    // Tiles without a Count child have no text to fade.
                    if (textGo != null)
                    {
                        textGo.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
                    }
                });

                i++;
            }

            // The next click anywhere ends the display.
            Helper.SetGlobalClick(() =>
            {
                foreach (Transform child in PrizeRoot.transform)
                {
                    // Booster tiles start the shop animation from their world position and are
                    // destroyed at once. Other tiles slide off to x = 1500 and are destroyed when
                    // the slide ends.
                    if (rewardTypes.ContainsKey(child.gameObject))
                    {
                        switch (rewardTypes[child.gameObject])
                        {
                            case ShowPackType.Booster:
                                ShoopController.Instance.ShowBuyBoosterAnimation(child.position, 1);
                                break;

                            case ShowPackType.Pack:
                                ShoopController.Instance.ShowBuyOrderAnimation(child.position, 1);
                                break;

                            case ShowPackType.BoosterPack:
                                ShoopController.Instance.ShowBuyBoosterAnimation(child.position, 1);
                                ShoopController.Instance.ShowBuyOrderAnimation(child.position, 1);
                                break;
                        }

                        Destroy(child.gameObject);
                    }
                    else
                    {
                        var inTr = child;
                        // Stops the entry move if it is still running, so the exit slide takes
                        // over.
                        inTr.DOKill();
                        inTr.DOLocalMove(new Vector3(1500, inTr.localPosition.y, inTr.localPosition.z), 0.4f).OnComplete(() =>
                        {
                            Destroy(inTr.gameObject);
                        });
                    }
                }

                // The shadow fades out and the shop's middle content is restored. CheckState then
                // shows the next chest or hides the panel, and finally input is unblocked.
                Shadow.DOKill();
                Shadow.DOFade(0.0f, 0.4f);
                ShoopController.Instance.ShowAllInMiddle();
                CheckState();
                Helper.SetGlobalRaycastBlock(false);
            });
        }

        /// <summary>
        /// Chooses which shop animation a booster tile plays on dismissal; BoosterPack plays both.
        /// </summary>
        private enum ShowPackType
        {
            Booster,
            Pack,
            BoosterPack
        }
    }
}
