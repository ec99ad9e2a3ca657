/*
 * Configures one shop slot for a CampaignShopItem. Card items show the card view, and ReviveUnit
 * items show the unit view. The item's canBuy flag controls the "cannot use" overlay and whether
 * the buy button is active. An active button calls CampaignShopWindow.Instance.Buy with this item.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CampaignShopCardController : MonoBehaviour
    {
        public UnitViewShopController UnitView;
        public CardViewController CardView;
        public Button BuyButton;
        public Text BuyButtonText;

        public void Init(CampaignShopItem shopItem)
        {
            switch (shopItem.ItemType)
            {
                case ItemType.Card:
                    CardView.gameObject.SetActive(true);
                    UnitView.gameObject.SetActive(false);

                    CardView.Init(shopItem.CardCode);
                    CardView.CantUse.SetActive(!shopItem.canBuy);
                    // Price text is the localized "get_for" string plus the cost; for example, a
                    // cost of 5 gives "<get_for> 5".
                    BuyButtonText.text = string.Format("{0} {1}", Helper.GetLocalizationString("get_for"), shopItem.Cost);
                    break;
                case ItemType.ReviveUnit:
                    CardView.gameObject.SetActive(false);
                    UnitView.gameObject.SetActive(true);

                    UnitView.Init(shopItem.Unit);
                    UnitView.CantUse.SetActive(!shopItem.canBuy);
                    BuyButtonText.text = string.Format("{0} {1}", Helper.GetLocalizationString("get_for"), shopItem.Cost);
                    break;
                // For any other item type, both views keep whatever visibility they had before.
                default:
                    break;
            }

            // Slot objects are reused as the shop changes pages, so old listeners must be removed.
            // Otherwise one click could trigger Buy for earlier items as well.
            BuyButton.onClick.RemoveAllListeners();
            if (shopItem.canBuy)
            {
                BuyButton.interactable = true;
                BuyButton.onClick.AddListener(() => CampaignShopWindow.Instance.Buy(shopItem));
            }
            else
            {
                BuyButton.interactable = false;
            }
        }
    }
}
