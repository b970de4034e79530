/*
 * Opens the IAP shop when the Button on this object is clicked, and exposes its interactable
 * state, dimming the image while it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPShopButton : MonoBehaviour, IInteractable
{
    private Button shopButton;

    public bool Interactable
    {
        get { return shopButton.interactable; }
        set
        {
            shopButton.interactable = value;
            // Disabled keeps the white tint but drops alpha to 0.66.
            shopButton.image.color = value ? Color.white : new Color(1, 1, 1, .66f);
        }
    }

    private void Awake()
    {
        shopButton = GetComponent<Button>();
        shopButton.onClick.AddListener(ShowShop);
    }

    private void ShowShop()
    {
        ApplicationSession.Instance.IAPManager.ShowShop();
    }
}
