/*
 * Session-level purchasing hub: it spawns the shop UI as its own child on Start and resolves
 * product ids through the codeless IAP store listener singleton. It turns shop-open requests and
 * purchase failures into analytics calls, each followed by an event that UI code can subscribe to.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour
{
    [SerializeField]
    private IAPShopUI shopUIPrefab;
    
    public event Action OnShopOpenRequest;
    public event Action<Product, PurchaseFailureReason> OnPurchaseFailed;

    public CodelessIAPStoreListener IAPListener => CodelessIAPStoreListener.Instance;

    private void Start()
    {
        Instantiate(shopUIPrefab, transform);
    }

    public Product GetProduct(string id)
    {
        return IAPListener.GetProduct(id);
    }
    
    public void ShowShop()
    {
        AnalyticsManager.ShopOpen();
        OnShopOpenRequest?.Invoke();
    }

    public void PurchaseFailure(Product product, PurchaseFailureReason reason)
    {
        AnalyticsManager.LogError($"Purchase Failure: Product {product} Reason {reason}");
        OnPurchaseFailed?.Invoke(product, reason);
    }
}
