/*
 * Base handler for in-app purchase results: each outcome reports the product id to analytics, and
 * a failure is also forwarded with its reason to the session's IAP manager.
 */
using UnityEngine.Purchasing;

public class BasePurchasable : UnityEngine.MonoBehaviour, IPurchasable
{
    public virtual void OnPurchaseComplete(UnityEngine.Purchasing.Product product)
    {
        AnalyticsManager.ShopTransactionResult(product.definition.id);
    }

    public virtual void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason reason)
    {
        AnalyticsManager.ShopTransactionResult(product.definition.id,reason.ToString());
        ApplicationSession.Instance.IAPManager.PurchaseFailure(product,reason);
    }
}
