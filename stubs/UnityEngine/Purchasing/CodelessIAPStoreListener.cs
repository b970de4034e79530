// Stand-in for the engine's codeless billing store: products from Assets/Resources/IAPProductCatalog.json; it answers unpaid, so every purchase fails.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine.Purchasing
{
    public class CodelessIAPStoreListener
    {
        /// <summary>An entry of the catalogue file, a JSON array of these.</summary>
        private class CatalogueEntry
        {
            public string id;
            public string title;
            public PayoutDefinition payout;
        }

        public static readonly CodelessIAPStoreListener Instance = new CodelessIAPStoreListener();

        /// <summary>Set once the catalogue is read, which is on first use of this class.</summary>
        public static bool initializationComplete;

        private static bool completeNextPurchase;

        private readonly Dictionary<string, Product> products;

        private CodelessIAPStoreListener()
        {
            string path = Path.Combine(Application.dataPath, "Resources", "IAPProductCatalog.json");
            products = JsonConvert.DeserializeObject<CatalogueEntry[]>(File.ReadAllText(path)).ToDictionary(e => e.id, e => new Product
            {
                definition = new ProductDefinition { id = e.id, payout = e.payout },
                metadata = new ProductMetadata { localizedTitle = e.title }
            });
            initializationComplete = true;
        }

        /// <summary>For tests only: the next purchase is paid and completes.</summary>
        internal static void CompleteNextPurchase()
        {
            completeNextPurchase = true;
        }

        public Product GetProduct(string productId)
        {
            return products.TryGetValue(productId, out Product product) ? product : null;
        }

        internal void InitiatePurchase(IAPButton button)
        {
            Product product = GetProduct(button.productId);

            if (completeNextPurchase)
            {
                completeNextPurchase = false;
                Debug.Log($"[Billing] {button.productId}: paid");
                button.onPurchaseComplete.Invoke(product);
                return;
            }

            Debug.Log($"[Billing] {button.productId}: unpaid, declined");
            button.onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
