/*
 * Keeps a text label showing the player's current money. It subscribes to the money manager's
 * change event while enabled and unsubscribes on both disable and destroy, each guarded against a
 * missing game context. Start writes the value held when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoftCurrencyUI : MonoBehaviour
{
    [SerializeField] private Image currencyIcon;
    private Text currencyText;

    public Image CurrencyIcon => currencyIcon;

    private void Awake()
    {
        // The true argument also searches inactive children.
        currencyText = GetComponentInChildren<Text>(true);
    }

    private void Start()
    {
        UpdateCurrency(GameContext.Current.GameInfo.MoneyManager.Current);
    }

    private void UpdateCurrency(Lormero.Number currentMoney)
    {
        currencyText.text = currentMoney.ToNiceString(true);
    }

    private void OnEnable()
    {
        if (GameContext.Current != null)
        {
            GameContext.Current.GameInfo.MoneyManager.MoneyChanged += UpdateCurrency;
        }
    }

    private void OnDisable()
    {
        RemoveListeners();
    }

    private void OnDestroy()
    {
        RemoveListeners();
    }

    private void RemoveListeners()
    {
        if (GameContext.Current != null)
        {
            GameContext.Current.GameInfo.MoneyManager.MoneyChanged -= UpdateCurrency;
        }
    }
}
