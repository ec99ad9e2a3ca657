/*
 * Drives the unit crafting panel. ShowUnit shows a unit at a chosen quality, prices it from
 * UnitCraftPrice by the unit's tier and that quality, and arms the craft button only when the
 * player's dust covers the price. A press plays the craft animation and a random booster sound,
 * then sends CraftUnit with the quality as an integer through the game state's emitter. Other code
 * reaches the panel through the static Instance set in Awake. Hide and OnDisableCraft clear the
 * selected unit code, which ShowUnit checks to decide whether to turn the circle back on.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CraftTableControll : MonoBehaviour
    {
        public GameObject Round;
        public Text CraftUnitName;
        public Text CraftCost;
        public CraftUnitController CraftUnit;
        public Animator CraftAnimation;
        public Button CraftButton;
        public GameObject NamePanel;

        private string _currentUnitCode= String.Empty;
        private GameAudioSourceController _openBoosterAudio;

        #region Init
        public static CraftTableControll Instance;
        private void Awake()
        {
            Instance = this;
            _openBoosterAudio = gameObject.AddComponent<GameAudioSourceController>().Init("busters", AudioType.EffectOnce);
        }

        #endregion

        #region methods

        public void Hide(Action action=null)
        {
            NamePanel.transform.MoveYOnSize(-1, 0.5f);
            Round.SetActive(false);
            _currentUnitCode = string.Empty;
            // Hiding also refreshes the lobby's warband units and resets the menu camera.
            Lobby.LobbyController.I.InitWarbandUnits();
            MainMenuController.I.ResetCameraPosition();
        }

        public void Show()
        {
            CraftUnitName.text = Helper.GetLocalizationString("tooltip_craft");
            CraftCost.text = "0";
            CraftUnit.gameObject.SetActive(false);
            // Unlike the card table's Show, this one also moves the name panel up.
            NamePanel.transform.MoveYOnSize(1, 0.5f);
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
            CraftUnit.gameObject.SetActive(false);
            Round.SetActive(true);
        }
        #endregion

        public void ShowUnit(string unitCode, Quality quality)
        {
            // An empty code means nothing is selected, as after Hide or OnDisableCraft, so the
            // circle is turned back on for the first unit shown.
            if (string.IsNullOrEmpty(_currentUnitCode)) Round.SetActive(true);
            CraftAnimation.Play("Idle");
            _currentUnitCode = unitCode;
            CraftUnit.gameObject.SetActive(true);
            // This is a two-step lookup: the unit's tier selects a price table, and the quality
            // selects the price within it. For example, with 50 dust and a price of 50 the button
            // is enabled.
            var cost = (Game.I.Config.UnitCraftPrice[Game.I.Config.Units[unitCode].Tier][quality]);
            CraftCost.text = cost.ToString();

            // Old handlers are removed before arming, so a press crafts only the unit and quality
            // shown last; in the disabled branch the button keeps no listener.
            CraftButton.onClick.RemoveAllListeners();
            if (Game.I.Me.Dust >= cost)
            {
                CraftButton.interactable = true;
                CraftButton.onClick.AddListener(() =>
                {
                    CraftAnimation.Play("CraftAnimation");
                    _openBoosterAudio.PlayRandom();
                    GameState.Instance.Emiter.CraftUnit(unitCode, (int) quality);
                });
            }

            else CraftButton.interactable = false;

            // The view is initialised with the same code and integer quality that the craft
            // request sends.
            CraftUnit.Init(_currentUnitCode, (int) quality);
            CraftUnitName.text = Helper.GetLocalizationString(Game.I.Config.Units[unitCode].Name);
        }

    }
}
