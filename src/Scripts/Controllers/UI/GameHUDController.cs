/*
 * Drives the in-game HUD: it picks a canvas scaling mode for small displays, opens or toggles the
 * settings panel, reports a game and handles surrender. An Escape press runs through three Unity
 * callbacks: Update records it, LateUpdate notes whether settings were open, and FixedUpdate acts
 * on it once. Surrender sends an immediate surrender or a surrender request depending on the room
 * type, whose turn it is and whether the enemy has left.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Scripts.Controllers.UI.Setting;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class GameHUDController : MonoBehaviour
    {
        public float MatchWidthOrHeight;
        public CanvasScaler GameUICanvasScaler;
        public CanvasScaler GameCardCanvasScaler;
        public float MaxNoScaleDiagonalSize = 5.5f;

        public GameObject SettingsGroup;
        private bool _isSettingsVisible;

        /// <summary>
        /// Each time the HUD is enabled the settings group starts hidden. On a display whose
        /// physical diagonal is below MaxNoScaleDiagonalSize, both canvas scalers take the
        /// MatchWidthOrHeight blend; otherwise they keep the values set in the scene. The card
        /// scaler is set only when the UI scaler is assigned.
        /// </summary>
        public void OnEnable()
        {
            _isSettingsVisible = false;
            SettingsGroup.SetActive(_isSettingsVisible);

            if (GameUICanvasScaler != null)
            {
                if (Helper.GetPhysicalDisplaySize() < MaxNoScaleDiagonalSize)
                {
                    GameUICanvasScaler.matchWidthOrHeight = MatchWidthOrHeight;
                    GameCardCanvasScaler.matchWidthOrHeight = MatchWidthOrHeight;
                }
            }
        }

        public void OnSkipTurnButtonClick()
        {
            var showPopup = false;

            if (GameMapController.I.SelectedUnit.Data.UnitCode.Contains("6"))
            {
                if (GameMapController.I.SelectedUnit.Data.CalcModificatorsForStat("Reload") > 0)
                {
                    showPopup = true;
                }
            }

            if (showPopup)
            {

            }
        }

        private bool _escapePressed;
        private bool _settingsOpen;

        private void Update()
        {
            // While the settings are open their panel closes itself on Escape, so the press is
            // kept only when they were closed at the end of the last frame.
            if (Input.GetKeyDown(KeyCode.Escape) && !_settingsOpen)
            {
                _escapePressed = true;
            }
        }

        private void LateUpdate()
        {
            // Read by the next frame's Update, so it holds whether settings were showing after all
            // of this frame's scripts ran.
            _settingsOpen = SettingController.Instance != null && SettingController.Instance.gameObject.activeInHierarchy;
        }

        private void FixedUpdate()
        {
            // The Escape press is read every frame in Update and handled once in the next
            // physics step.
            if (_escapePressed)
            {
                _escapePressed = false;
                OnSettingsClick();
            }
        }

        /// <summary>
        /// The first call activates the settings group, which SettingController.Instance is
        /// expected to come from; later calls go through its toggle.
        /// </summary>
        public void OnSettingsClick()
        {
            if(SettingController.Instance == null)
            {
                SettingsGroup.SetActive(true);
            }
            else
            {
                SettingController.Instance.Toogle();
            }
        }

        /// <summary>
        /// After showing the confirmation window and reporting the game, the settings call toggles
        /// the panel the button sits in.
        /// </summary>
        public void OnMarkButtonClick()
        {
            WindowController.I.Show(Helper.GetLocalizationString("loc_mark_battle_title"), Helper.GetLocalizationString("loc_mark_battle_description"));

            SocketCloud.ReportGame();

            OnSettingsClick();
        }

        public void OnSurrendButtonClick()
        {
            // In multiplayer, surrender takes effect at once on the player's own turn or after the
            // enemy has left; otherwise only a surrender request is sent.
            if (!GameState.Instance.IsSinglePlayer)
            {
                GameState.Instance.CurrentRoom.IWantSurrender();

                if (GameState.Instance.CurrentRoom.IsMyTurn() || GameState.Instance.LeaveInfo.EnemyLeave)
                {
                    GameState.Instance.ActionSender.SendAction(ActionType.Surrender, new StringParams
                    {
                        Param = GameState.Instance.MyId
                    });
                }
                else
                {
                    GameState.Instance.ActionSender.SendAction(ActionType.IWantSurrender, new StringParams
                    {
                        Param = GameState.Instance.MyId
                    });
                }
            }
            else if ((GameState.Instance.CurrentRoom as SinglePlayerRoom).CampaignHelper.CampaignType ==
                     Assets.Logic.LogicBushido.Data.CampaignType.PVEEvent)
            {
                GameState.Instance.CurrentRoom.IWantSurrender();
                GameState.Instance.ActionSender.SendAction(ActionType.Surrender, new StringParams
                {
                    Param = GameState.Instance.MyId
                });
            }
            else
            {
                GameState.Instance.ViewUpdater.AddAnimation(Assets.Logic.LogicBushido.Views.AnimationType.EndCampaignMap, null, null);
            }
        }
    }
}
