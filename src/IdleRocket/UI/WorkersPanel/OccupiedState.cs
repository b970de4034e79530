/*
 * Worker slot view for a hired worker: it shows the portrait and name, and while the worker's
 * boost is running or cooling down, a coroutine counts it down each second. The countdown starts
 * from Setup, or from OnEnable when a worker is already set, and is reset on disable.
 * SetBoostActive swaps the background between the active look and the idle look captured in Awake.
 * Clicking the slot's button raises OnInfoClicked.
 */
using System;
using System.Collections;
using Lormero.Formatters;
using UnityEngine;
using UnityEngine.UI;

namespace IdleRocket.UI.WorkersPanel
{
    public class OccupiedState : MonoBehaviour, IWorkerState
    {
        [SerializeField]
        private Image frame;
        [SerializeField]
        private Image modifierBackground;
        [SerializeField]
        private Image workerPortrait;
        [SerializeField]
        private GameObject cooldownOverlay;
        [SerializeField]
        private Text workerName;
        [SerializeField]
        private Text timerText;

        [SerializeField]
        private Image workerBackground;
        [SerializeField]
        private Image workerBackgroundGlow;

        [SerializeField]
        private AutoRotate workerBackgroundSpark;

        /// <summary>
        /// Inspector colors applied while the boost runs; the inactive counterparts are read from
        /// the scene in Awake.
        /// </summary>
        [SerializeField]
        private Color activeWorkerBackgroundColor;
        [SerializeField]
        private Color activeWorkerBackgroundSparkColor;

        private Color inactiveWorkerBackgroundColor;
        private Color inactiveWorkerBackgroundSparkColor;

        public event Action OnInfoClicked;

        private WorkerInfo workerInfo;
        private Coroutine cooldownRoutine;

        private void Awake()
        {
            // Captured before any boost so SetBoostActive(false) can restore the original look.
            inactiveWorkerBackgroundColor = workerBackground.color;
            inactiveWorkerBackgroundSparkColor = workerBackground.color;
            // The spark rotation runs only while a boost is active.
            workerBackgroundSpark.enabled = false;

            Button button = GetComponentInChildren<Button>(true);
            button.onClick.AddListener(HandleOnInfoClicked);
        }

        private void OnEnable()
        {
            if (workerInfo != null)
            {
                // A worker with no boost available and none cooling down needs no timer.
                if (workerInfo.BoostAvailable || workerInfo.BoostOnCooldown)
                {
                    cooldownRoutine = StartCoroutine(CooldownRoutine());
                }
            }
        }

        private void OnDisable()
        {
            // Coroutines stop when the object is disabled, so the reference is cleared for the
            // next start; the worker is kept for OnEnable to restart the timer.
            cooldownRoutine = null;
            // Returns the background to its idle look, so a re-enabled slot starts idle until the
            // routine applies the boost look again.
            SetBoostActive(false);
        }

        public void Setup(WorkerInfo workerInfo)
        {
            this.workerInfo = workerInfo;

            HangarResources hangarResources = GameContext.Current.HangarResources;

            // The portrait sprite is looked up by the worker's CSV id.
            workerPortrait.sprite = hangarResources.WorkerSprites.GetByName(workerInfo.WorkerCSV.Id);
            workerName.text = workerInfo.WorkerCSV.WorkerName;

            // A routine already running, such as the one OnEnable restarted for the previous
            // worker, is stopped and its boost look reset, so one routine drives the timer.
            if (cooldownRoutine != null)
            {
                StopCoroutine(cooldownRoutine);
                SetBoostActive(false);
            }
            if (workerInfo.BoostAvailable || workerInfo.BoostOnCooldown)
            {
                cooldownRoutine = StartCoroutine(CooldownRoutine());
            }
        }

        public void SetFrameColor(Color color)
        {
            frame.color = color;
            modifierBackground.color = color;
        }

        /// <summary>
        /// Runs in two phases on UTC time. While the boost is active it counts down to the boost's
        /// end; then it shows the cooldown overlay and counts down to CooldownEndTime. Finally it
        /// hides the timer and overlay and clears its own handle.
        /// </summary>
        private IEnumerator CooldownRoutine()
        {
            timerText.gameObject.SetActive(true);

            //fired boost is active, wait for it to finish
            if (workerInfo.BoostActive)
            {
                SetBoostActive(true);

                // The boost ends at trigger time plus duration. For example, if it was triggered
                // 20 seconds ago with a Duration of 60, the first text shows about 40 seconds and
                // drops each second.
                DateTime activeEndDate = workerInfo.TriggeredDate + TimeSpan.FromSeconds(workerInfo.WorkerCSV.Duration);
                // Compared with DateTime.UtcNow, so TriggeredDate is expected in UTC.
                while (DateTime.UtcNow < activeEndDate)
                {
                    timerText.text = TimeFormatter.Format((activeEndDate - DateTime.UtcNow).TotalSeconds);
                    yield return Yielder.WaitOneSecond;
                }

                SetBoostActive(false);
            }


            // If this time has already passed, the loop below is skipped and the timer is hidden
            // at once.
            DateTime cooldownEndDate = workerInfo.CooldownEndTime;

            cooldownOverlay.SetActive(true);
            while (DateTime.UtcNow < cooldownEndDate)
            {
                timerText.text = TimeFormatter.Format(workerInfo.CooldownTimeLeft);
                yield return Yielder.WaitOneSecond;
            }

            timerText.gameObject.SetActive(false);
            cooldownOverlay.SetActive(false);
            // Cleared so Setup does not try to stop a routine that has finished.
            cooldownRoutine = null;
        }

        private void SetBoostActive(bool active)
        {
            if (active)
            {
                workerBackground.color = activeWorkerBackgroundColor;
                workerBackgroundGlow.gameObject.SetActive(false);

                workerBackgroundSpark.enabled = true;
                cooldownOverlay.SetActive(false);

                // The first two spark images are only tinted; later ones are also turned on here
                // and turned off in the inactive branch.
                Image[] sparkImages = workerBackgroundSpark.GetComponentsInChildren<Image>();

                for (int i = 0; i < sparkImages.Length; i++)
                {
                    Image image = sparkImages[i];
                    image.color = activeWorkerBackgroundSparkColor;
                    if (i > 1)
                        image.gameObject.SetActive(true);
                }
            }
            else
            {
                workerBackground.color = inactiveWorkerBackgroundColor;
                workerBackgroundGlow.gameObject.SetActive(true);

                workerBackgroundSpark.enabled = false;

                Image[] sparkImages = workerBackgroundSpark.GetComponentsInChildren<Image>();

                for (int i = 0; i < sparkImages.Length; i++)
                {
                    Image image = sparkImages[i];
                    image.color = inactiveWorkerBackgroundSparkColor;
                    if (i > 1)
                        image.gameObject.SetActive(false);
                }
            }
        }

        private void HandleOnInfoClicked()
        {
            if (OnInfoClicked == null)
                return;

            OnInfoClicked();
        }
    }
}
