using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Purchase
{
    /// <summary>
    /// Sells boosters for real money through the app store. Every booster with a PurchaseId is a
    /// consumable product. A paid purchase is sent to the server (BuyBoosterForReal, with the
    /// store receipt) and stays pending in the store until the server answers TransactionComplete
    /// with its transaction id; only then is it confirmed to the store (PurchaseComplete). The
    /// booster itself comes from the server, never from here.
    /// </summary>
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        private IStoreController _storeController;

        /// <summary>
        /// Opens the store once the static data is loaded, with the boosters' products. The store
        /// hands any purchase that is still pending to ProcessPurchase again.
        /// </summary>
        public void CheckAllPurchases()
        {
            if (_storeController != null)
                return;
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var booster in Game.I.Config.Boosters.Where(x => !string.IsNullOrEmpty(x.PurchaseId)))
                builder.AddProduct(booster.PurchaseId, ProductType.Consumable);
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Null until the store is open or when the store does not know the product.
        /// </summary>
        public Product GetProduct(string productId)
        {
            if (_storeController == null || string.IsNullOrEmpty(productId))
                return null;
            return _storeController.products.WithID(productId);
        }

        public void BuyConsumable(string productId)
        {
            var product = GetProduct(productId);
            if (product == null || !product.availableToPurchase)
            {
                Debug.Log("BuyConsumable: product not available - " + productId);
                return;
            }
            _storeController.InitiatePurchase(product);
        }

        /// <summary>
        /// The server has granted the purchase with this transaction id: it is finished in the store.
        /// </summary>
        public void PurchaseComplete(string transactionId)
        {
            if (_storeController == null)
                return;
            var product = _storeController.products.all.FirstOrDefault(x => x.transactionID == transactionId);
            if (product != null)
                _storeController.ConfirmPendingPurchase(product);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Purchasing initialization failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var booster = Game.I.Config.Boosters.FirstOrDefault(x => x.PurchaseId == e.purchasedProduct.definition.id);
            if (booster == null)
            {
                Debug.Log("ProcessPurchase: no booster for product " + e.purchasedProduct.definition.id);
                return PurchaseProcessingResult.Complete;
            }
            GameState.Instance.Emiter.BuyBoosterForReal(booster.id, e.purchasedProduct.receipt);
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log("Purchase failed: " + (product == null ? "unknown product" : product.definition.id) + ", " + failureReason);
        }
    }
}
