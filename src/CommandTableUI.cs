/*
 * Passes enable requests on to three child buttons found once in Awake, and shows or hides the
 * whole table. Each Enable method sets that button's Interactable, and the button then applies its
 * own visuals.
 */
using UnityEngine;

public class CommandTableUI : MonoBehaviour
{
    private UniverseMapButtonUI universeMapButton;
    private IAPShopButton shopButton;
    private AdBoostUI adBoostButton;

    private void Awake()
    {
        universeMapButton = GetComponentInChildren<UniverseMapButtonUI>();
        shopButton = GetComponentInChildren<IAPShopButton>();
        adBoostButton = GetComponentInChildren<AdBoostUI>();
    }

    public void EnableUniverseMapButton(bool enabled)
    {
        universeMapButton.Interactable = enabled;
    }

    public void EnableShopButton(bool enabled)
    {
        shopButton.Interactable = enabled;
    }

    public void EnableAdBoostButton(bool enabled)
    {
        adBoostButton.Interactable = enabled;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
