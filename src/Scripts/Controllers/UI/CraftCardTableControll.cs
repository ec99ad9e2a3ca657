/*
 * Drives the card crafting panel. ShowCard displays one card, looks up its dust price in
 * CardCraftPrice by the card's quality, and arms the craft button only when the player has enough
 * dust. Pressing the armed button plays the craft animation and a random booster sound, then sends
 * a CraftCard request through the game state's emitter. The page controller reaches this table
 * through the static Instance set in Awake and calls Show/Hide, Enable/Disable and
 * OnEnableCraft/OnDisableCraft to reset or move the panel.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    class CraftCardTableControll : MonoBehaviour
    {
        public GameObject Round;
        public Text CraftUnitName;
        public Text CraftCost;
        public CardViewController CardView;
        public Animator CraftAnimation;
        public Button CraftButton;
        public GameObject NamePanel;

        private string _currentUnitCode = String.Empty;
        private string _currentCardCode = String.Empty;
        private GameAudioSourceController _openBoosterAudio;

        #region Init

        private void Awake()
        {
            Instance = this;
            // The audio component is added once per object here, and every craft press plays from
            // it.
            _openBoosterAudio = gameObject.AddComponent<GameAudioSourceController>().Init("busters", AudioType.EffectOnce);
        }

        #endregion

        #region Methods


        public static CraftCardTableControll Instance;
        #endregion

        #region Method

        public void Hide(Action action=null)
        {
            // Moves the name panel down, hides the circle, then refreshes the lobby's warband
            // cards and resets the menu camera.
            NamePanel.transform.MoveYOnSize(-1, 0.5f);
            Round.SetActive(false);
            _currentUnitCode = string.Empty;
            Lobby.LobbyController.I.InitWarbandCards();
            MainMenuController.I.ResetCameraPosition();
        }

        public void Show()
        {
            CraftUnitName.text = Helper.GetLocalizationString("tooltip_craft");
            // Show and OnEnableCraft both return to an empty state: the cost reads "0" and no card
            // view is shown until ShowCard is called.
            CraftCost.text = "0";
            CardView.gameObject.SetActive(false);
            Round.SetActive(true);
        }

        public void Disable()
        {
            NamePanel.transform.MoveYOnSize(-1);
        }

        public void Enable()
        {
            NamePanel.transform.MoveYOnSize(1);
            CraftUnitName.text = Helper.GetLocalizationString("tooltip_craft");
        }

        public void OnDisableCraft()
        {
            Round.SetActive(false);
            _currentUnitCode = string.Empty;
        }

        public void OnEnableCraft()
        {
            CraftCost.text = "0";
            CardView.gameObject.SetActive(false);
            Round.SetActive(true);
        }
        #endregion

        public void ShowCard(string cardCode)
        {
            CardView.gameObject.SetActive(true);
            CraftAnimation.Play("Idle");
            _currentCardCode = cardCode;
            // Clearing listeners first keeps repeated ShowCard calls from stacking handlers, so
            // one press crafts only the card shown last.
            CraftButton.onClick.RemoveAllListeners();
            var cost = (Game.I.Config.CardCraftPrice[Game.I.Config.Cards[cardCode].Quality]);
            // Equal dust is enough: with 100 dust and a price of 100 the button is enabled, while
            // with 99 it is disabled and has no listener.
            if (Game.I.Me.Dust >= cost)
            {
                CraftButton.interactable = true;
                // The handler captures this call's cardCode, not the field.
                CraftButton.onClick.AddListener(() =>
                {
                    CraftAnimation.Play("CraftCardAnimation");
                    _openBoosterAudio.PlayRandom();
                    GameState.Instance.Emiter.CraftCard(cardCode);
                });
            }
            else
            {
                CraftButton.onClick.RemoveAllListeners();
                CraftButton.interactable = false;
            }
            CardView.Init(_currentCardCode);

            CraftCost.text = cost.ToString();
            CraftUnitName.text = Helper.GetLocalizationString(Game.I.Config.Cards[cardCode].GetNameCode());
        }
    }
}
