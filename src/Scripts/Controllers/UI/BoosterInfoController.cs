/*
 * Shows one shop booster tile, found by BoosterNumber as an index into Game.I.Config.Boosters.
 * Start fills in the coin price and the store price, and registers the tile with ShoopController
 * under the booster's id. The buy buttons pass the index on to ShoopController. An info panel is
 * created the first time it is toggled and then shown or hidden.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class BoosterInfoController : MonoBehaviour
    {
        public int BoosterNumber;

        public GameObject InfoPrafab;
        public Transform InfoRoot;
        public Text CoinsCost;
        public Text RealCost;

        private GameObject _info;
        private bool _infoShowed = false;

        void Start ()
        {
            CoinsCost.text = Game.I.Config.Boosters[BoosterNumber].Cost.Coins.ToString();
            ShoopController.Instance.AddBoosterGO(Game.I.Config.Boosters[BoosterNumber].id, this);
            var product = GameLoader.I.Purchaser.GetProduct(Game.I.Config.Boosters[BoosterNumber].PurchaseId);
            if (product != null)
            {
                RealCost.text = product.metadata.localizedPriceString;
            }
            else
            {
                // When the purchaser has no product for the PurchaseId, the price label is
                // cleared.
                RealCost.text = string.Empty;
            }
        }

        /// <summary>
        /// Unlike Start, this leaves the previous text in place when the product is missing.
        /// </summary>
        public void RefreshCost()
        {
            var product = GameLoader.I.Purchaser.GetProduct(Game.I.Config.Boosters[BoosterNumber].PurchaseId);
            if (product != null)
            {
                RealCost.text = product.metadata.localizedPriceString;
            }
        }

        public void OnBuyForCoinsClick()
        {
            ShoopController.Instance.BuyBooster(BoosterNumber);
            // The coin check runs after BuyBooster, using whatever Game.I.Me.Coins holds at that
            // point.
            if(Game.I.Me.Coins < Game.I.Config.Boosters[BoosterNumber].Cost.Coins)
            {
                WindowController.I.Show(Helper.GetLocalizationString("shop_nocoins_title"),Helper.GetLocalizationString("shop_nocoins_description"),null);
            }
        }

        public void OnBuyForRealClick()
        {
            ShoopController.Instance.BuyBoosterForReal(BoosterNumber);
        }

        public void ToggleInfo()
        {
            // The panel is instantiated only once. Later calls only flip its active state.
            if (!_infoShowed && _info == null)
            {
                _info = GameObject.Instantiate(InfoPrafab);
                _info.transform.SetParent(InfoRoot, false);
                // The panel is placed at (-80, 20) relative to InfoRoot.
                _info.transform.localPosition = new Vector3(-80,20);
                _info.transform.localScale = new Vector3(1, 1, 1);
                _info.GetComponent<Lobby.BossterInfoOpener>().Init(BoosterNumber);
            }
            _infoShowed = !_infoShowed;
            _info.SetActive(_infoShowed);
        }

    }
}
