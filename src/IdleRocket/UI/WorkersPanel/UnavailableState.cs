/*
 * Worker slot view for a locked position; it shows the level at which the position unlocks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IdleRocket.UI.WorkersPanel
{
    public class UnavailableState : MonoBehaviour, IWorkerState
    {
        private const string UnlockText = "<size=45>Unlock</size>\nLevel #";

        [SerializeField]
        private Text overlayText;

        public void Setup(BaseWorkArea workArea, int workerIndex)
        {
            // "#" becomes the unlock level, so an entry of 15 gives "Unlock" on one line and
            // "Level 15" below.
            overlayText.text = UnlockText.Replace("#", workArea.WorkAreaBalance.WorkerCountIncreaseLevels[workerIndex].ToString());
        }

        public void SetFrameColor(Color color)
        {

        }
    }
}
