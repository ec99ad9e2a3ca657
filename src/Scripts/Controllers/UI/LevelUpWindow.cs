/*
 * Shows the window after a battle that changed the player's level, up or down. Awake stores the
 * instance, attaches the opening sound, hides the object and makes OK hide the window. Show fills
 * the texts, the coin count and which reward kinds appear from the level table, picks a chest
 * through InitChest and sets up the kamon before displaying; exceptions are logged.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class LevelUpWindow : BaseWindowController
    {

        public Text LevelUpText;
        public Text LevelUpDescriptionText;
        public Text LevelUpRewardDescriptionText;
        public Text Level;
        public Text RewardText;
        public Text Coins;
        public GameObject RewardWarpoint;
        public GameObject UpWarpoint;
        public GameObject RewardSlots;
        public GameObject UpSlots;
        public GameObject RewardCards;
        public GameObject UpCards;
        public Image ChestImage;
        public Image OpenChestImage;
        public Image CloseChestImage;
        public GameObject LvlDown;
        public Button ButtonOK;
        public Text ButtonOKText;
        public RectTransform KamonRoot;
        public GameObject KamonPrefab;

        private KamonController _kamonController;
        public static LevelUpWindow I { get; private set; }
        

        public virtual void Awake()
        {
            try
            {
                I = this;
                // Adds an audio component initialised with the battle_levelups key as a one-shot
                // effect and keeps it in _openWindowAudio.
                _openWindowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("battle_levelups", AudioType.EffectOnce);
                gameObject.SetActive(false);
                ButtonOK.onClick.RemoveAllListeners();
                ButtonOK.onClick.AddListener(delegate
                {
                    Hide();
                });
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void Show(EndBattleData battleData, bool isLvlUp)
        {
            try
            {
                // Without a player profile nothing is filled and the window is not shown.
                if (Game.I.Me == null)
                {
                    return;
                }
                // isLvlUp false means a level was lost, which picks the loc_down_up title.
                LevelUpText.text = isLvlUp
                    ? Helper.GetLocalizationString("loc_level_up")
                    : Helper.GetLocalizationString("loc_down_up");
                LevelUpDescriptionText.text = string.Format(Helper.GetLocalizationString("loc_level_up_description"), Game.I.Me.Level);
                LevelUpRewardDescriptionText.text = Helper.GetLocalizationString("loc_level_up_reward_description");
                Level.text = Game.I.Me.Level.ToString();
                // On a level up the reward is the new level's; on a level down it is the level
                // below, e.g. dropping to level 4 reads level 3's reward.
                var rewardData = Game.I.Config.Account.GetLevelInfo(isLvlUp ? Game.I.Me.Level : Game.I.Me.Level - 1)
                    .Reward;
                Coins.text = rewardData.Coins.ToString();

                // Each reward kind appears only when its count is above zero; the coin count is
                // shown even at zero.
                UpCards.SetActive(rewardData.Cards > 0);
                UpSlots.SetActive(rewardData.UnitSlots > 0);
                UpWarpoint.SetActive(rewardData.Warpoints > 0);

                // A chest from the battle result is shown closed using the first entry's value;
                // without one, the current level's reward chest is shown open.
                if (battleData.LevelUpInfo != null && battleData.LevelUpInfo.Chests.Count > 0)
                {
                    InitChest(battleData.LevelUpInfo.Chests.First().Value, false);
                }
                else
                {
                    InitChest(Game.I.Config.Account.GetLevelInfo(Game.I.Me.Level).Reward.ChestId, true);
                }
                ButtonOKText.text = Helper.GetLocalizationString("ui_endbattle_win_accept");

                if (_kamonController == null)
                {
                    _kamonController = KamonController.Create(KamonRoot, KamonPrefab, true);
                }
                _kamonController.Init(Game.I.Me.Kamon);
                base.Show();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());

            }
        }

        public void InitChest(string chestStaticId, bool opened)
        {
            // Chest ids without an entry in ChestsImages leave every chest image untouched.
            if (Game.I.ChestsImages.ContainsKey(chestStaticId))
            {
                // Exactly one of the open and closed images is active.
                OpenChestImage.gameObject.SetActive(opened);
                CloseChestImage.gameObject.SetActive(!opened);
                // The mapped image name gives three sprites, the base one plus _open and _closed
                // variants; each replaces its image's sprite only if found.
                Sprite s = BushidoAssetManager.Instance.GetSprite(Game.I.ChestsImages[chestStaticId]);
                Sprite so = BushidoAssetManager.Instance.GetSprite(Game.I.ChestsImages[chestStaticId] + "_open");
                Sprite sc = BushidoAssetManager.Instance.GetSprite(Game.I.ChestsImages[chestStaticId] + "_closed");
                if (s != null)
                {
                    ChestImage.sprite = s;
                }
                if (so != null)
                {
                    OpenChestImage.sprite = so;
                }
                if (sc != null)
                {
                    CloseChestImage.sprite = sc;
                }

            }
        }
        
    }
}
