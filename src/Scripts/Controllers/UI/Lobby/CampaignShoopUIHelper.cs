/*
 * Configures one campaign entry in the shop: Set decides whether the campaign is owned, buyable or
 * unavailable, and fills the prices, overlays and buy handlers to match. Start runs Set once and
 * registers the helper with ShoopController, and UpdateInfo reruns Set so the entry follows
 * purchases. ToggleInfo creates a description panel from InfoPrefab on first use and flips its
 * visibility on later calls. Both buy buttons pass BoosterId to ShoopController.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI.UIInterfaces;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class CampaignShoopUIHelper : MonoBehaviour, IUpdateInfo {

        public GameObject Block;
        public GameObject Have;
        public Text BoosterName;
        public Text BoosterDescription;
        public GameObject InfoPrefab;
        public Transform InfoRoot;
        public int BoosterId;
        public int CampaignId;
        public Text CoinsCost;
        public GameObject CoinsIcon;
        public Button BuyButton;
        public Button BuyRealButton;
        public Text RealCost;

        bool _infoShowed;
        GameObject _info;
        
        void Start()
        {
            Set();
            ShoopController.Instance.AddCampaignShoopUIHelper(this);
        }

        void Set()
        {
            // Clearing on every Set stops repeated UpdateInfo calls from adding duplicate
            // handlers; only the buyable branch adds them again, so the buttons do nothing for
            // owned or unavailable entries.
            BuyButton.onClick.RemoveAllListeners();
            BuyRealButton.onClick.RemoveAllListeners();
            // The coin icon stays hidden unless a coin price is shown.
            CoinsIcon.SetActive(false);
            if (Game.I.Me.Campaigns.All(x => x.CampaignId != CampaignId))
            {
                // A coin cost of -1 marks the campaign as not for sale.
                if(Game.I.Config.Boosters[BoosterId].Cost.Coins == -1)
                {
                    CoinsCost.text = Helper.GetLocalizationString("loc_button_notavailable");
                    RealCost.text = Helper.GetLocalizationString("loc_button_notavailable");
                    Block.SetActive(true);
                }
                else
                {
                    CoinsIcon.SetActive(true);
                    CoinsCost.text = Game.I.Config.Boosters[BoosterId].Cost.Coins.ToString();

                    // A null product leaves the real-money price blank.
                    var iapProduct = GameLoader.I.Purchaser.GetProduct(Game.I.Config.Boosters[BoosterId].PurchaseId);
                    if (iapProduct != null)
                    {
                        RealCost.text = iapProduct.metadata.localizedPriceString;
                    }
                    else
                    {
                        RealCost.text = string.Empty;
                    }
                    Block.SetActive(false);
                    BuyButton.onClick.AddListener(OnBuyForCoinsClick);
                    BuyRealButton.onClick.AddListener(OnBuyForRealClick);
                }
                

                Have.SetActive(false);
            }
            else
            {
                if (Game.I.Me.Campaigns.Any(x => x.CampaignId == CampaignId))
                {
                    // An owned campaign shows the bought label in both price fields, along with
                    // the Have marker.
                    CoinsCost.text = Helper.GetLocalizationString("shop_bought");
                    RealCost.text = Helper.GetLocalizationString("shop_bought");
                    Have.SetActive(true);
                    Block.SetActive(false);
                }
                else
                {
                    Have.SetActive(false);
                    Block.SetActive(false);
                }
            }
            // First throws if CampaignId is not in the campaign list.
            string name = Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == CampaignId).CampaignName;
            BoosterName.text = Helper.GetLocalizationString(name + "_name");
        }

        public void ToggleInfo()
        {
            // The panel is built only on first use and then reused.
            if (!_infoShowed && _info == null)
            {
                _info = Instantiate(InfoPrefab);
                _info.transform.SetParent(InfoRoot, false);
                // The panel sits at a fixed offset inside InfoRoot at unit scale.
                _info.transform.localPosition = new Vector3(-80, 20);
                _info.transform.localScale = new Vector3(1, 1, 1);
                _info.GetComponent<BossterInfoOpener>().InitByCampaignId(CampaignId);
            }
            // The first call shows the panel, the next hides it, and so on.
            _infoShowed = !_infoShowed;
            _info.SetActive(_infoShowed);
        }

        public void OnBuyForCoinsClick()
        {
            ShoopController.Instance.BuyBooster(BoosterId);
            // The shortage message checks the coin balance as it stands after BuyBooster returns.
            if (Game.I.Me.Coins < Game.I.Config.Boosters[BoosterId].Cost.Coins)
            {
                WindowController.I.Show(Helper.GetLocalizationString("shop_nocoins_title"), Helper.GetLocalizationString("shop_nocoins_description"), null);
            }
        }

        public void OnBuyForRealClick()
        {
            ShoopController.Instance.BuyBoosterForReal(BoosterId);
        }

        public void UpdateInfo()
        {
            Set();
        }
    }
}
