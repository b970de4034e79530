/*
 * Displays the player's hard-currency balance and plays particle effects when currency is earned.
 * While enabled it follows the currency manager's change and earn events and refreshes the text on
 * enable. Listeners are removed on disable and again on destroy; removing a handler that is not
 * attached has no effect.
 */
using Lormero.Formatters;
using UnityEngine;
using UnityEngine.UI;

public class HardCurrencyUI : MonoBehaviour
{
    [SerializeField]
    private Image currencyIcon;
    private Text currencyText;

    public Image CurrencyIcon { get { return currencyIcon; } }

    private void Awake()
    {
        // Uses the first Text found on this object or its active children.
        currencyText = GetComponentInChildren<Text>();
    }

    private void Start()
    {
        if (ApplicationSession.Instance != null)
        {
            currencyText.text = NumberFormats.ToSpacedThousandString(ApplicationSession.Instance.User.HardCurrencyManager.Current);
        }
    }

    private void OnEnable()
    {
        if (ApplicationSession.Instance != null)
        {
            ApplicationSession.Instance.User.HardCurrencyManager.OnChange += OnCurrencyChange;
            ApplicationSession.Instance.User.HardCurrencyManager.OnEarn += OnCurrencyEarned;
            
            OnCurrencyChange(ApplicationSession.Instance.User.HardCurrencyManager.Current);    
        }
    }

    private void OnCurrencyChange(int newValue)
    {
        currencyText.text = NumberFormats.ToSpacedThousandString(newValue);
    }

    private void OnCurrencyEarned(int earned, HardCurrencyEarnSource source)
    {
        UIFakeParticles hardParticles = GameContext.Current.ParticlesManager.HardParticles;

        switch (source)
        {
            // Minigame and tutorial rewards show no particles.
            case HardCurrencyEarnSource.Minigame:
            case HardCurrencyEarnSource.Tutorial:
                break;
            case HardCurrencyEarnSource.WorkerUpgrade:
                // Worker-upgrade rewards pass the earned amount to the particle effect.
                hardParticles.CreateAndPlay(earned);
                break;
            case HardCurrencyEarnSource.IAPShop:
            default:
                // Shop purchases and any unlisted source use a fixed 40 from a random origin
                // instead of the earned amount.
                hardParticles.CreateAndPlayRandomOrigin(40);
                break;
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
        if (ApplicationSession.Instance != null)
        {
            ApplicationSession.Instance.User.HardCurrencyManager.OnChange -= OnCurrencyChange;
            ApplicationSession.Instance.User.HardCurrencyManager.OnEarn -= OnCurrencyEarned;
        }
    }
}
