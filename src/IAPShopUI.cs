/*
 * Shop panel that hides itself in Awake and opens when the IAP manager raises its shop-open
 * request. It shows a dialog for every purchase failure except user cancellation. While enabled it
 * turns off the game camera and hides the mission's rocket UI, and it restores both on disable
 * when a game context exists. Each opening starts a coroutine that checks once a second and swaps
 * every category between its offers and a loading indicator, depending on network reachability and
 * store initialization.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPShopUI : CloseableUI
{
    private const string ErrorMessage =
        "An error occurred while processing your request.\nPlease try again later or contact us!\n\nError: {0}";

    private bool HasConnection
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable && CodelessIAPStoreListener.initializationComplete; }
    }

    IAPCategory[] categories;

    private void Awake()
    {
        categories = GetComponentsInChildren<IAPCategory>();

        ApplicationSession.Instance.IAPManager.OnPurchaseFailed += ShowPurchaseFailurePopup;
        ApplicationSession.Instance.IAPManager.OnShopOpenRequest += ShowShop;

        // Subscriptions are made before hiding, so the shop can still be opened and failures
        // reported while the object is inactive.
        SetActive(false);
    }

    private void OnEnable()
    {
        if (GameContext.Current == null)
            return;

        GameContext.Current.CameraManager.Camera.enabled = false;
        GameContext.Current.Mission.RocketUI.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        var context = GameContext.Current;
        if (context == null)
            return;

        context.CameraManager.Camera.enabled = true;
        if(context.Mission.RocketUI != null)
            context.Mission.RocketUI.gameObject.SetActive(true);
    }

    private void ShowPurchaseFailurePopup(Product product, PurchaseFailureReason reason)
    {
        if (reason == PurchaseFailureReason.UserCancelled)
            return;

        // The failure reason fills the {0} slot of ErrorMessage.
        PopupManager.DisplayDialog("Purchase Error", string.Format(ErrorMessage, reason));
    }

    private IEnumerator ConnectionVerifier()
    {
        var waitOneSecond = new WaitForSeconds(1);
        while (true)
        {
            // Unity stops coroutines when the object is deactivated, so SetActive starts a fresh
            // checker on each opening.
            SetLoadingActive(!HasConnection);
            yield return waitOneSecond;
        }
    }

    private void ShowShop()
    {
        SetActive(true);
    }

    private void SetActive(bool active)
    {
        gameObject.SetActive(active);
        if (active)
            StartCoroutine(ConnectionVerifier());
    }

    public void SetLoadingActive(bool active)
    {
        foreach (var category in categories)
        {
            category.SetOffersActive(!active);
            category.Loading.SetActive(active);
        }
    }
}
