/*
 * Back side of a worker slot: it lists the worker's boost, active duration and cooldown, and has a
 * back button that raises OnClickBack.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace IdleRocket.UI.WorkersPanel
{
    public class InfoState : MonoBehaviour, IWorkerState
    {
        [SerializeField]
        private Image boostIcon;
        [SerializeField]
        private Text boostText;
        [SerializeField]
        private Text durationText;
        [SerializeField]
        private Text cooldownText;
        [SerializeField]
        private Image frame;

        public event Action OnClickBack;

        private void Awake()
        {
            // Takes the first Button in the children, including inactive ones, as the back button.
            Button button = GetComponentInChildren<Button>(true);
            button.onClick.AddListener(OnClickBackHandler);
        }

        /// <summary>
        /// workerInfo must be non-null, because its CSV data is read directly.
        /// </summary>
        public void Setup(WorkerInfo workerInfo)
        {
            // BoostFactor is shown as a percentage gain: 0.75 gives "+25%", and a factor of 1
            // gives "+0%".
            boostText.text = string.Format("+{0}%", 100 - (workerInfo.WorkerCSV.BoostFactor * 100));
            durationText.text = Lormero.Formatters.TimeFormatter.Format(workerInfo.WorkerCSV.Duration);
            cooldownText.text = Lormero.Formatters.TimeFormatter.Format(workerInfo.WorkerCSV.Cooldown);
        }

        public void SetFrameColor(Color color)
        {
            frame.color = color;
        }

        private void OnClickBackHandler()
        {
            if (OnClickBack == null)
                return;

            OnClickBack();
        }
    }
}
