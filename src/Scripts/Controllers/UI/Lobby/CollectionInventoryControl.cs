/*
 * Runs a confirmation panel for selling the preordered units or cards. One of the two setup
 * methods rewires Accept and Decline and sets the title. Each button hides the panel, which fires
 * OnDisable to restore the lobby state that OnEnable changed.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class CollectionInventoryControl : MonoBehaviour
    {

        public Button AcceptButton;
        public Button DeclineButton;
        public Text Title;

        private void Awake()
        {
        }

        void OnEnable()
        {
            // OnDisable repeats this call and reverses the other two settings, so the changes made
            // here last only while the panel is active.
            MainMenuController.I.ToggleControlls();
            PlayerProfileController.I.Hide();
            MainMenuController.I.MoveCamera = false;
        }

        void OnDisable()
        {
            MainMenuController.I.ToggleControlls();
            MainMenuController.I.MoveCamera = true;
            PlayerProfileController.I.Show();
        }

        public void SetOnClickUnits()
        {
            // Listeners are cleared first so that switching between units and cards leaves only
            // the current mode's handlers, and one click cannot sell both lists.
            AcceptButton.onClick.RemoveAllListeners();
            DeclineButton.onClick.RemoveAllListeners();
            Title.text = Helper.GetLocalizationString("units_inventory");
            AcceptButton.onClick.AddListener(() =>
            {
                // A copy of the static preorder list is sent, so the Clear on the next line does
                // not empty the list handed to SellCollection.
                GameState.Instance.Emiter.SellCollection(new List<string>(ShoopUnitPrefab.PreorderedUnits), GameItem.Type.UNIT);
                ShoopUnitPrefab.PreorderedUnits.Clear();

                gameObject.SetActive(false);
            });

            DeclineButton.onClick.AddListener(() =>
            {
                // Declining only hides the panel; the preordered list is left as it is.
                gameObject.SetActive(false);
            });
        }

        public void SetOnClickCards()
        {
            AcceptButton.onClick.RemoveAllListeners();
            DeclineButton.onClick.RemoveAllListeners();
            Title.text = Helper.GetLocalizationString("orders_inventory");

            AcceptButton.onClick.AddListener(() =>
            {
                // Same copy-then-clear order as for units.
                GameState.Instance.Emiter.SellCollection(new List<string>(ShoopCardPrefab.PreorderedCards), GameItem.Type.CARD);
                ShoopCardPrefab.PreorderedCards.Clear();
                gameObject.SetActive(false);
            });

            DeclineButton.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }


}
