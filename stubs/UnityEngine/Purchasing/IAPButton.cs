// Stand-in for the engine's codeless purchase button: a click on its Button asks the store for its product.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public Text titleText;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => CodelessIAPStoreListener.Instance.InitiatePurchase(this));
        }
    }
}
