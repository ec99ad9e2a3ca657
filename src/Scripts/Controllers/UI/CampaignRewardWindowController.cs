/*
 * Shows campaign rewards one at a time. Show(reward) takes the first unit, card, kamon or paint,
 * in that order of priority, and removes it from the reward. It adds that item to the player's
 * army or inventory and displays it. It then registers a close action that passes the reduced
 * reward to the animation system. When all four collections are empty, the window unloads itself.
 * The typed Show overload builds the visual for a single item of any RewardType, including coins
 * and chests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.CampaignMisisionReward;
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Common.UnitAnimation;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CampaignRewardWindowController : BaseWindowController
    {
        public RectTransform RewardRoot;
        public GameObject UnitPrefab;
        public GameObject CardPrefabs;
        public GameObject KamonPrefab;
        public GameObject PaintPrefab;
        public GameObject CoinsPrefab;
        public GameObject ChestPrefab;
        public Text WindowTitle;
        public Text RewardName;
        public Text Description;
        public Text RecieveButtonText;
        /// <summary>
        /// Level-up sound component, added to this object at runtime in Awake and played from the
        /// typed Show.
        /// </summary>
        private GameAudioSourceController _levelups;

        public static CampaignRewardWindowController Instance { get; private set; }

        private void Awake()
        {
            try
            {

                Instance = this;
                // The object registers itself in Instance before being deactivated, so callers can
                // reach the hidden window.
                gameObject.SetActive(false);
                _levelups = gameObject.AddComponent<GameAudioSourceController>();
                // The clip is initialised with the EffectOnce audio type.
                _levelups.Init("battle_levelups", AudioType.EffectOnce);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Consumes one entry per call and mutates the passed reward. For example, a reward with
        /// one unit and two cards shows the unit first, and the close action then hands on a reward
        /// that holds only the two cards. Exceptions are logged and not rethrown.
        /// </summary>
        public void Show(GetterCampaignRewardData reward)
        {
            try
            {
                if (reward.Units != null && reward.Units.Count > 0)
                {
                    // Count > 0 above ensures FirstOrDefault returns a real entry rather than a
                    // default pair.
                    var rew = reward.Units.FirstOrDefault();
                    // Removal happens before the close action is built, so the lambda captures the
                    // reward without the item just shown.
                    reward.Units.Remove(rew.Key);
                    Game.I.Me.Army.PlayerUnits.Add(rew.Key, rew.Value);
                    // The list refresh runs only when a unit list controller exists, so the new
                    // unit appears in the current list.
                    if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
                        PlatformSelector.Instance.GetCurrentUnitListController().UpdateUnitsList();

                    // The same reward object is passed to the animation factory when the window
                    // closes.
                    SetOnCloseAction(
                        () =>
                        {
                            AnimationViewController.I.InjectAnimationAfterEndCampaign(
                                new AnimationFactory().GetAnimation(AnimationType.GiveCampaignReward, reward));
                        }
                    );
                    Show(RewardType.Unit, rew);
                }
                else if (reward.Cards != null && reward.Cards.Count > 0)
                {
                    var rew = reward.Cards.FirstOrDefault();
                    reward.Cards.Remove(rew.Key);
                    Game.I.Me.Army.PlayerCards.Add(rew.Key, rew.Value);
                    if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
                        PlatformSelector.Instance.GetCurrentLobbyCardController().UpdateList();

                    SetOnCloseAction(
                        () =>
                        {
                            AnimationViewController.I.InjectAnimationAfterEndCampaign(
                                new AnimationFactory().GetAnimation(AnimationType.GiveCampaignReward, reward));
                        }
                    );
                    Show(RewardType.Card, rew);
                }
                else if (reward.Kamons != null && reward.Kamons.Count > 0)
                {
                    var rew = reward.Kamons.FirstOrDefault();
                    // Kamons are removed by value, because each entry is the id string that the
                    // typed Show casts back to a string.
                    reward.Kamons.Remove(rew);
                    Game.I.Me.Inventory.Kamons.Add(rew);

                    SetOnCloseAction(
                        () =>
                        {
                            AnimationViewController.I.InjectAnimationAfterEndCampaign(
                                new AnimationFactory().GetAnimation(AnimationType.GiveCampaignReward, reward));
                        }
                    );
                    Show(RewardType.Kamon, rew);
                }
                else if (reward.Paints != null && reward.Paints.Count > 0)
                {
                    // Paints are handled like kamons: the first id is removed from the reward and
                    // added to the player's inventory.
                    var rew = reward.Paints.FirstOrDefault();
                    reward.Paints.Remove(rew);
                    Game.I.Me.Inventory.Paints.Add(rew);

                    SetOnCloseAction(
                        () =>
                        {
                            AnimationViewController.I.InjectAnimationAfterEndCampaign(
                                new AnimationFactory().GetAnimation(AnimationType.GiveCampaignReward, reward));
                        }
                    );
                    Show(RewardType.Paint, rew);
                }
                else
                {
                    // No reward collection has any entries left, so the window is unloaded by its
                    // WindowName.
                    WindowManager.Instance.UnLoad(WindowName);
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// data must match rewardType. Unit expects KeyValuePair&lt;string, UnitDynamicData&gt;,
        /// Card expects KeyValuePair&lt;string, string&gt; with the card code in Value, Kamon and
        /// Paint expect a string id, and Coins and Chest expect an int. A mismatched type throws on
        /// the cast, and this overload has no catch of its own.
        /// </summary>
        public void Show(RewardType rewardType, object data)
        {
            _levelups.Play();
            // Clears the previous reward visual so only the current item sits under RewardRoot.
            Helper.DeleteAllChild(RewardRoot);

            // These default texts apply to every type, but the Coins and Chest cases overwrite the
            // title and description.
            WindowTitle.text = Helper.GetLocalizationString("cmp_reward_window_title");
            Description.text = Helper.GetLocalizationString("cmp_reward_window_description");

            RecieveButtonText.text = Helper.GetLocalizationString("button_receive");

            switch (rewardType)
            {
                case RewardType.Unit:
                    KeyValuePair<string, UnitDynamicData> unit =
                        (KeyValuePair<string, UnitDynamicData>) data;

                    GameObject unitObject = Instantiate(UnitPrefab);
                    UnitDragController unitView = unitObject.GetComponent<UnitDragController>();
                    // The preview is initialised with the entry key, and dragging is disabled on
                    // it.
                    unitView.Init(unit.Key);
                    unitView.EnableDrag = false;
                    // SetParent with false keeps the prefab's local layout, and the anchored
                    // position then centres it on RewardRoot.
                    unitObject.transform.SetParent(RewardRoot, false);
                    unitObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

                    // The display name comes from the config entry for the unit's UnitCode, not
                    // from the dictionary key.
                    RewardName.text = Helper.GetLocalizationString(Game.I.Config.Units[unit.Value.UnitCode].Name);

                    break;
                case RewardType.Card:
                    KeyValuePair<string, string> card =
                        (KeyValuePair<string, string>) data;

                    GameObject cardUIGameObject = Instantiate(CardPrefabs);
                    // The card prefab is forced to a fixed size of 198 by 304 for this window.
                    cardUIGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(198, 304);

                    var cardView = cardUIGameObject.GetComponent<CardViewController>();
                    // Value holds the card code, and Key identifies the player's card entry.
                    cardView.Init(card.Value);
                    cardUIGameObject.transform.SetParent(RewardRoot, false);
                    cardUIGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

                    RewardName.text = Helper.GetLocalizationString(Game.I.Config.Cards[card.Value].GetNameCode());

                    break;
                case RewardType.Kamon:
                    string kamonId = (string) data;
                    GameObject kamonObject = Instantiate(KamonPrefab);
                    kamonObject.GetComponent<Image>().sprite =
                        BushidoAssetManager.Instance.GetSprite("kamon_item_" + Game.I.Config.Kamons.Find(x => x.id == kamonId).IconName);
                    kamonObject.transform.SetParent(RewardRoot, false);
                    kamonObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

                    RewardName.text = Helper.GetLocalizationString(Game.I.Config.Kamons.Find(x => x.id == kamonId).NameCode);
                    break;
                case RewardType.Paint:
                    string paintId = (string) data;

                    GameObject paintObject = Instantiate(PaintPrefab);
                    // The paint's hex colour is parsed and applied to the red channel of the mask,
                    // with the object offset 30 units to the left.
                    Color paintColor = Helper.Parse(Game.I.Config.Paints[paintId].HexColor);
                    paintObject.GetComponent<ImageMaskColorChanger>().SetRedChannelColor(paintColor);
                    paintObject.transform.SetParent(RewardRoot, false);
                    paintObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30f, 0f);

                    // The name key is built from the lowercased id; for example, id "Gold" gives
                    // "paint_gold".
                    RewardName.text = Helper.GetLocalizationString("paint_" + paintId.ToLower());
                    break;
                case RewardType.Coins:
                    int coins = (int) data;

                    GameObject coinObject = Instantiate(CoinsPrefab);
                    coinObject.transform.SetParent(RewardRoot, false);
                    coinObject.transform.localPosition = Vector3.zero;

                    // The coin count fills the format placeholder; for example, 50 coins is
                    // inserted into the localized "reward_coins_window_name" pattern.
                    RewardName.text = string.Format(Helper.GetLocalizationString("reward_coins_window_name"), coins);
                    WindowTitle.text = Helper.GetLocalizationString("reward_coins_window_title");
                    Description.text = Helper.GetLocalizationString("reward_coins_window_description");
                    break;
                case RewardType.Chest:
                {
                    int chests = (int) data;
                    GameObject chestObject = Instantiate(ChestPrefab);
                    chestObject.transform.SetParent(RewardRoot, false);
                    chestObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30f, -15f);

                    RewardName.text = Helper.GetLocalizationString("chest_reward_name");
                    WindowTitle.text = Helper.GetLocalizationString("chest_reward_window_title");
                    // The chest count is converted to a string and inserted into the localized
                    // description.
                    Description.text = string.Format(Helper.GetLocalizationString("chest_reward_description"), chests.ToString());
                }
                    break;
            }

            // Runs after the content is built, so the window opens with the new item in place.
            base.Show();
            _levelups.Play();
        }
    }
}
