/*
 * Worker slot view for an empty, unlocked position: it shows the hire price and a buy button that
 * raises OnClickBuy. While enabled it tracks money changes, so the button is enabled only when the
 * price is affordable. Setup subscribes to the work area's worker changes so the price is
 * recomputed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace IdleRocket.UI.WorkersPanel
{
    public class AvailableState : MonoBehaviour, IWorkerState
    {
        [SerializeField]
        private ButtonBehaviourUI buyButton;
        [SerializeField]
        private Text priceText;
        [SerializeField]
        private Image[] frame;

        public event Action OnClickBuy;

        private Lormero.Number cost;
        private BaseWorkArea workArea;

        private void Awake()
        {
            buyButton.onClick.AddListener(() =>
            {
                if (OnClickBuy == null)
                    return;

                OnClickBuy();
            });
        }

        private void OnEnable()
        {
            GameContext.Current.GameInfo.MoneyManager.MoneyChanged += EvaluateIfCanBuy;
        }

        private void OnDisable()
        {
            // This also drops the work-area subscription, so after re-enabling, price updates on
            // worker changes resume only when Setup is called again.
            GameContext.Current.GameInfo.MoneyManager.MoneyChanged -= EvaluateIfCanBuy;

            if (workArea != null)
            {
                workArea.OnChangeWorker -= OnChangeWorker;
            }
        }

        public void Setup(BaseWorkArea workArea)
        {
            // Unsubscribes from the previous area first so handlers never stack across repeated
            // Setup calls.
            if (this.workArea != null)
            {
                this.workArea.OnChangeWorker -= OnChangeWorker;
            }

            this.workArea = workArea;
            this.workArea.OnChangeWorker += OnChangeWorker;

            UpdatePrice();
            // The argument is ignored; this just applies the new price to the button.
            EvaluateIfCanBuy(Lormero.Number.Zero);
        }

        private void OnChangeWorker(WorkerInfo previous, WorkerInfo current)
        {
            UpdatePrice();
        }

        private void UpdatePrice()
        {
            // Cost comes from global game info, not from the bound work area; a cost of zero shows
            // as "Free!".
            cost = GameBalance.GetWorkerHireCost(GameContext.Current.GameInfo);
            priceText.text = (cost == Lormero.Number.Zero) ? "Free!" : cost.ToNiceString(truncateApproximatelyZero: true);
        }

        private void EvaluateIfCanBuy(Lormero.Number current)
        {
            buyButton.interactable = GameContext.Current.GameInfo.MoneyManager.CanSpend(cost);
        }

        public void SetFrameColor(Color color)
        {
            foreach (Image image in frame)
            {
                image.color = color;
            }
        }
    }
}
