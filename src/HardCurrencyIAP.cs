/*
 * Drives one store button that sells hard currency. In Start it looks up the button's product,
 * shows its title without the trailing parenthesized part, and wires the purchase callbacks. It
 * then checks that the payout is of Currency type with the "Hard" subtype, throwing if not, and
 * shows the quantity as "+N". A completed purchase runs the base analytics step and then credits
 * that quantity to the user's hard currency.
 */
using System;
using Lormero.Formatters;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

[RequireComponent(typeof(IAPButton))]
public class HardCurrencyIAP : BasePurchasable
{
    private const string HardCurrencySubtype = "Hard";

    [SerializeField]
    private Text effectText;

    private IAPButton IAPButton;

    private Product product;


    private void Awake()
    {
        IAPButton = GetComponent<IAPButton>();
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    // Start is called before the first frame update
    private void Start()
    {
        product = ApplicationSession.Instance.IAPManager.GetProduct(IAPButton.productId);
        UpdateTitleText(RemoveGameNameFromTitle(product));

        IAPButton.onPurchaseComplete.AddListener(OnPurchaseComplete);
        IAPButton.onPurchaseFailed.AddListener(OnPurchaseFailed);

        // Validation runs after the title and listeners are set, so an invalid product still shows
        // its title and has callbacks attached before the exception ends Start, leaving the effect
        // text unset.
        if (!IsValidProduct(product))
        {
            throw new InvalidProductTypeException();
        }

        effectText.text = "+" + GetHardCurrencyProductQuantity(product).ToSpacedThousandString();
    }

    public void OnClick()
    {
        AnalyticsManager.ShopItemClick(product.definition.id);
    }

    // Removes the text in braces from the title.
    // I.e. "10,000 Minerals (Zero)" to "10,000 Minerals"
    private string RemoveGameNameFromTitle(Product product)
    {
        var title      = product.metadata.localizedTitle;
        // Example: in "10,000 Minerals (Zero)" the last "(" is at index 16, so Substring gives
        // "10,000 Minerals " and Trim removes the trailing space; a title with no "(" is returned
        // unchanged.
        var lastParent = title.LastIndexOf("(");

        if (lastParent != -1)
        {
            return title.Substring(0, lastParent).Trim();
        }

        return title;
    }

    private void UpdateTitleText(string newTitle)
    {
        IAPButton.titleText.text = newTitle;
    }

    private bool IsValidProduct(Product product)
    {
        PayoutDefinition payout = product.definition.payout;
        if (payout.type != PayoutType.Currency)
        {
            return false;
        }

        if (payout.subtype != HardCurrencySubtype)
        {
            return false;
        }

        return true;
    }

    private int GetHardCurrencyProductQuantity()
    {
        return GetHardCurrencyProductQuantity(product);
    }

    private int GetHardCurrencyProductQuantity(Product product)
    {
        // The payout quantity is a double, and the cast drops any fractional part.
        return (int)product.definition.payout.quantity;
    }

    public override void OnPurchaseComplete(Product product)
    {
        base.OnPurchaseComplete(product);
        // The quantity comes from the product cached in Start, not from the callback's argument.
        ApplicationSession.Instance.User.HardCurrencyManager.Earn(GetHardCurrencyProductQuantity(),
            HardCurrencyEarnSource.IAPShop);
    }
}
