/*
 * Fills a work area's stats panel with the current tech per second, load per worker, round-trip
 * time and load time. Alongside each it shows the change after nextBalanceIncrease more levels.
 * The future figures come from the balance database for the same hangar and area at the target
 * level, and each increase is the new value minus the current one.
 */
using UnityEngine;
using UnityEngine.UI;
using Lormero;

public class WorkAreaInfo : MonoBehaviour
{
	[SerializeField]
	private Text transportationPerSecondText;

	[SerializeField]
	private Text totalTransportationPerSecondIncreaseText;

	[SerializeField]
	private Text loadPerWorkerText;

	[SerializeField]
	private Text loadPerWorkerIncreaseText;

	[SerializeField]
	private Text movementSpeedText;

	[SerializeField]
	private Text movementSpeedIncreaseText;

	[SerializeField]
	private Text loadingSpeedText;

	[SerializeField]
	private Text loadingSpeedIncreaseText;

	public void Setup(BaseWorkArea workArea, int nextBalanceIncrease)
	{
		var balance = workArea.WorkAreaBalance;
		var hangarId = GameContext.Current.GameInfo.HangarId;
		var techPerSecond = balance.GetTechPerSecond(workArea.WorkerCount);
		var loadCapacity = balance.GetLoadCapacity();
		transportationPerSecondText.text = techPerSecond.ToNiceString(true) + "/s";
		loadPerWorkerText.text = loadCapacity.ToNiceString(true);
		movementSpeedText.text = balance.RoundTripTime.ToString();
		loadingSpeedText.text = balance.LoadTime.ToString();

		// Both sides use the same worker count, so only the level differs; with an increase of 0,
		// every change reads zero.
		var updatedBalance = BalanceDatabase.Instance.GetWorkAreaBalance(hangarId, workArea, workArea.Level + nextBalanceIncrease);
		var updatedTechPerSecond = updatedBalance.GetTechPerSecond(workArea.WorkerCount);
		var updatedLoadCapacity = updatedBalance.GetLoadCapacity();
		totalTransportationPerSecondIncreaseText.text = (updatedTechPerSecond - techPerSecond).ToNiceString(true) + "/s";
		loadPerWorkerIncreaseText.text = (updatedLoadCapacity - loadCapacity).ToNiceString(true);
		movementSpeedIncreaseText.text = (updatedBalance.RoundTripTime - balance.RoundTripTime).ToString();
		loadingSpeedIncreaseText.text = (updatedBalance.LoadTime - balance.LoadTime).ToString();
	}
}
