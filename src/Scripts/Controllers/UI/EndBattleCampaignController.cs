/*
 * Shows the end-of-battle window for campaign fights. InitWindow opens the window and, inside the
 * show callback, fills the title, texts, coin display, buttons and background for a win or a loss.
 * It also plays the matching sound and spawns a fresh campaign flag. ShowWindow waits 0.8 seconds,
 * then slides the flag root up while fading the content in. Errors during setup are caught and
 * logged rather than thrown.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Common;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class EndBattleCampaignController : BaseWindowController
    {
        public GameObject CampaignFlag;

        /// <summary>
        /// Static handle that EndBattleFlagCampaign uses to call back into this window.
        /// </summary>
        public static EndBattleCampaignController Instance;
        private GameAudioSourceController _defeatSound;
        public Text Title;
        public Text Description;
        public Text DescriptionNoCoins;
        public Text CoinsCount;
        public GameObject Coins;
        public GameObject CoinsBig;

        public Transform FlagRoot;

        public CanvasGroup ContentCanvasGroup;

        public Image BackGoundImage;
        public Button WinButton;
        public Button LoseButton;

        public Button SaveReplayButton;

        private GameAudioSourceController _winnerSound;
        private GameObject _centerFlag;

        public Sprite WinBack;
        public Sprite LoseBack;

        private void Awake()
        {
            try
            {
                Instance = this;

                // Both sounds are components added once, in Awake, and reused on every InitWindow
                // call.
                _winnerSound = gameObject.AddComponent<GameAudioSourceController>();
                _winnerSound.Init("battle_victory", AudioType.EffectOnce);

                _defeatSound = gameObject.AddComponent<GameAudioSourceController>();
                _defeatSound.Init("battle_defeat", AudioType.EffectOnce);

                // The replay button is optional; when it is present, clicking it saves all replays
                // through the service.
                if (SaveReplayButton != null)
                    SaveReplayButton.onClick.AddListener(() => 
                        {
                            Service.Instance.ReplaySaver.SaveAll();
                        });
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }

        }

        public void InitWindow(bool winner, int coins = 0)
        {
            // All UI changes run inside the callback handed to base.Show, so they are applied when
            // the base window runs it.
            base.Show(() =>
                {
                    try
                    {
                        Title.text = !winner ? Helper.GetLocalizationString("ui_endbattle_defeat") : Helper.GetLocalizationString("ui_endbattle_victory");
                        Description.text = !winner ? Helper.GetLocalizationString("loc_campaign_defeat") : Helper.GetLocalizationString("loc_campaign_victory");
                        Description.gameObject.SetActive(true);
                        // Coins show only for a win with a positive count. A win with 0 coins and
                        // every loss hide both coin objects.
                        if (winner && coins > 0)
                        {
                            DescriptionNoCoins.gameObject.SetActive(false);
                            Coins.SetActive(true);
                            CoinsBig.SetActive(true);
                            CoinsCount.text = coins.ToString();
                        }
                        else
                        {
                            Coins.SetActive(false);
                            CoinsBig.SetActive(false);
                        }

                        if (winner)
                        {
                            _winnerSound.Play();
                            // A win without coins switches to the no-coins text block. A win with
                            // coins keeps Description showing the victory text.
                            if (coins < 1)
                            {
                                DescriptionNoCoins.gameObject.SetActive(true);
                                Description.gameObject.SetActive(false);
                                DescriptionNoCoins.text = string.Format("{0}",
                                    Helper.GetLocalizationString("loc_campaign_victory_nocoins"));
                            }
                        }
                        else
                        {
                            // A loss always uses the no-coins text block, filled with the same
                            // defeat string that Description was given.
                            DescriptionNoCoins.gameObject.SetActive(true);
                            Description.gameObject.SetActive(false);
                            DescriptionNoCoins.text = string.Format("{0}",
                                Helper.GetLocalizationString("loc_campaign_defeat"));
                            _defeatSound.Play();
                        }

                        // Old listeners are removed so that repeated calls do not stack several
                        // Hide handlers on one button.
                        WinButton.onClick.RemoveAllListeners();
                        LoseButton.onClick.RemoveAllListeners();

                        WinButton.onClick.AddListener(() => { base.Hide(); });
                        LoseButton.onClick.AddListener(() => { base.Hide(); });

                        WinButton.gameObject.SetActive(winner);
                        LoseButton.gameObject.SetActive(!winner);

                        BackGoundImage.sprite = !winner ? LoseBack : WinBack;

                        // The flag of an earlier run is destroyed before a new one is created.
                        if (_centerFlag != null)
                            Destroy(_centerFlag);
                        var centerFlag = Instantiate(CampaignFlag);
                        _centerFlag = centerFlag;
                        centerFlag.transform.SetParent(FlagRoot, false);
                        centerFlag.transform.localPosition = Vector3.zero;
                        // Init sets the flag for a win or a loss and starts its animator.
                        centerFlag.GetComponent<EndBattleFlagCampaign>().Init(winner);
                    }
                    catch (Exception e)
                    {
                        GameState.Instance.Logger.LogException(e.ToString());
                    }
                });
        }

        public void ShowWindow()
        {
            Waiter.Instance.Wait(0.8f, () =>
            {
                var finishPos = new Vector2(0f, 482f);
                // The root ends at (0, 482) in local space. Both tweens last 0.6 seconds, so the
                // move and the fade finish together.
                FlagRoot.DOLocalMove(finishPos, 0.6f).SetEase(Ease.OutCubic);
                ContentCanvasGroup.DOFade(1, 0.6f);
            });
        }

    }
}
