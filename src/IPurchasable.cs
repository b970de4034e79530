using UnityEngine.Purchasing;

/// <summary>
/// Receives the result of a store purchase.
/// </summary>
public interface IPurchasable
{
    void OnPurchaseComplete(Product product);
    void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
}
