/*
 * Runs the upgrade popup for one work area. It shows the floor name, level, progress toward the
 * next boost level, cost, stat preview and hard-currency bonus for the amount chosen on the toggle
 * group. Setup(BaseWorkArea) first unhooks any earlier area, fills the view, and then subscribes
 * to toggle, money, level and worker changes, each of which reruns part of that refresh.
 * ClearEvents also clears OnUpgradeClick, both at each Setup and at Close, so its listeners must
 * subscribe again after every Setup.
 */
using System;
using System.Collections.Generic;
using Lormero;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeUI : CloseableUI
{
	[SerializeField]
	private Text floorNumber;


	[SerializeField]
	private Text currentLevel;

	[SerializeField]
	private Text nextBoostLevel;

	[SerializeField]
	private SegmentedFillBarUI boostGoal;

	[SerializeField]
	private Text nextUpgradeCost;

	[SerializeField]
	private Text maximumUpgradeText;

	[SerializeField]
	private Text bonusHardCurrencyText;

	[SerializeField]
	private ObservableToggleGroup upgradeToggle;

	[SerializeField]
	private Button closeButton;

	[SerializeField]
	private ButtonBehaviourUI upgradeButton;

	private WorkAreaInfo workAreaInfo;

	[SerializeField]
	private ActiveWorkersManagerUI workersPanel;

	private const string EngineerFloorName = "Platform";
	private const string ElevatorFloorName = "Elevator";
	private const string DelivererFloorName = "Deliverer";

	private const string _floorNumberText = "Platform #";
	private const string _currentLevelText = "lvl ";
	private const string _nextBoostLevelText = "Next boost: level ";
	private const string _maximumUpgradeText = "Max ($)";
	private string floorName;
	private bool lockHide;

	public event Action<int> OnUpgradeClick;
	public event Action OnClose;

	public bool CanUpgrade { get; private set; }

	public IEnumerable<Transform> WorkerSlots
	{
		get
		{
			return workersPanel.WorkerSlots;
		}
	}

	private int CurrentUpgradeAmount
	{
		get
		{
			var toggle = (ValuedToggle)upgradeToggle.ActiveToggle;
			if(toggle == null) return 0;
			var value = toggle.value;
			// A toggle value of -1 means the most levels that can be afforded, raised to at least
			// 1 so this never selects zero levels; any other value is used as is.
			if(value == -1)
				return Mathf.Max(currentWorkArea.GetMaximumUpgradeAmount(), 1);
			return value;
		}
	}

	private void Awake()
	{
		this.workAreaInfo = this.GetComponentInChildren<WorkAreaInfo>(true);
	}

	/// <summary>
	/// After the labels, it runs the money and toggle handlers so the button, max amount, cost,
	/// preview and reward all match; the money value passed is unused.
	/// </summary>
	private void Setup(int floorNumber, int currentLevel, int nextBoostLevel, float boostGoalRatio)
	{
		SetFloorNumber(floorNumber);
		SetCurrentLevel(currentLevel);
		SetNextBoostLevel(nextBoostLevel);
		SetBoostGoal(boostGoalRatio);

		HandleMoneyChanged(Number.Zero);
		HandleUpgradeToggleChange(upgradeToggle.ActiveToggle);
	}

	private BaseWorkArea currentWorkArea;

	public void Setup(BaseWorkArea workArea)
	{
		ClearEvents();

		currentWorkArea = workArea;
		var level = currentWorkArea.FloorData.Level;
		var nextBoostLevel = currentWorkArea.WorkAreaBalance.NextBoostLevel;
		var previousBoostLevel = currentWorkArea.WorkAreaBalance.PreviousBoostLevel;

		// At max level the range is pinned to (max-1, max), so the ratio is (max-(max-1))/1 = 1
		// and the bar shows full. Below max, for example level 40 between 25 and 50, the ratio is
		// 15/25 = 0.6.
		if(currentWorkArea.Level == currentWorkArea.WorkAreaBalance.MaxLevel)
		{
			previousBoostLevel = currentWorkArea.WorkAreaBalance.MaxLevel - 1;
			nextBoostLevel = currentWorkArea.WorkAreaBalance.MaxLevel;
		}
		// floorName has to be set before the Setup call below, because SetFloorNumber switches on
		// it; any type other than elevator or deliverer counts as a platform.
		if (currentWorkArea is ElevatorWorkArea)
		{
			floorName = ElevatorFloorName;
		}
		else if (currentWorkArea is DelivererWorkArea)
		{
			floorName = DelivererFloorName;
		}
		else
		{
			floorName = EngineerFloorName;
		}
		Setup(
			currentWorkArea.FloorData.FloorNumber,
			level,
			nextBoostLevel,
			(float)(level - previousBoostLevel) / (float)(nextBoostLevel - previousBoostLevel));

		workersPanel.Setup(currentWorkArea);

		// These are attached only after ClearEvents and the first fill, so repeated Setup calls
		// leave one subscription each.
		upgradeToggle.OnToggleChange += HandleUpgradeToggleChange;
		GameContext.Current.GameInfo.MoneyManager.MoneyChanged += HandleMoneyChanged;
		currentWorkArea.OnLevelUpgrade += HandleWorkAreaUpgrade;
		currentWorkArea.OnChangeWorker += HandleOnWorkerChange;
		ShowWorkAreaInfo();

		ApplicationSession.Instance.AudioManager.SoundEffectsManager.ShowPopup();
	}

	public void SetCloseButtonActive(bool active)
	{
		if(closeButton != null)
			closeButton.gameObject.SetActive(active);
	}

	public void SetTogglesActive(bool active)
	{
		// Hiding by alpha instead of deactivating keeps the active toggle in place, so it still
		// sets the upgrade amount.
		upgradeToggle.GetComponent<CanvasGroup>().alpha = active ? 1 : 0;
		upgradeToggle.GetComponent<CanvasGroup>().interactable = active;
	}

	public void SetFloorNumber(int floorNumber)
	{
		switch (floorName)
		{
			case EngineerFloorName:
				// Platform floors show a one-based number: FloorNumber 0 reads "Platform #1".
				this.floorNumber.text = _floorNumberText + (floorNumber+1);
				break;
			case ElevatorFloorName:
			case DelivererFloorName:
				this.floorNumber.text = floorName;
				break;
		}
	}

	public void SetCurrentLevel(int currentLevel)
	{
		this.currentLevel.text = _currentLevelText + currentLevel;
	}

	public void SetNextBoostLevel(int nextBoostLevel)
	{
		this.nextBoostLevel.text = _nextBoostLevelText + nextBoostLevel;
	}

	public void SetBoostGoal(float boostGoalRatio)
	{
		boostGoal.UpdateFillBar(boostGoalRatio);
	}

	public void SetBoostPreviewFill(float boostGoalRatio)
	{
		boostGoal.UpdatePreviewFillBar(boostGoalRatio);
	}

	public void SetNextUpgradeCost(Number nextUpgradeCost)
	{
		this.nextUpgradeCost.text = nextUpgradeCost.ToNiceString(true);
	}

	public void SetMaximumUpgradeAmount(int amount)
	{
		// With amount 7, "Max ($)" becomes "Max (7)".
		maximumUpgradeText.text = _maximumUpgradeText.Replace("$", amount.ToString());
	}

	public void SetHardCurrencyAmount(int amount)
	{
		// Zero blanks the bonus label; 5 shows "+5".
		if(amount == 0)
			bonusHardCurrencyText.text = string.Empty;
		else
			bonusHardCurrencyText.text = "+" + amount;
	}

	public void LockClose(bool locking)
	{
		lockHide = locking;
	}

	public override void Close()
	{
		// While LockClose(true) is in force, Close does nothing at all: no hide, no sound, no
		// OnClose.
		if(lockHide)
			return;
		ClearEvents();
		gameObject.SetActive(false);
		ApplicationSession.Instance.AudioManager.SoundEffectsManager.ClosePopup();
		if(OnClose != null)
			OnClose();
	}

	public void Upgrade()
	{
		// Listeners get the resolved count, so a -1 "max" toggle arrives as a concrete number of
		// levels.
		if(OnUpgradeClick != null)
			OnUpgradeClick(CurrentUpgradeAmount);
		ApplicationSession.Instance.AudioManager.SoundEffectsManager.UpgradeButton();
	}

	private void ShowWorkAreaInfo()
	{
		workAreaInfo.Setup(currentWorkArea, CurrentUpgradeAmount);
	}

	private void UpdateButton()
	{
		var cost = currentWorkArea.GetUpgradeCost(CurrentUpgradeAmount);
		UpdateButton(cost);
	}

	private void UpdateButton(Number cost)
	{
		// The button is enabled only if the cost can be spent and the target level is within
		// MaxLevel: level 98 plus 5 with max 100 gives 103, so it stays disabled.
		upgradeButton.interactable = GameContext.Current.GameInfo.MoneyManager.CanSpend(cost) && !(currentWorkArea.Level + CurrentUpgradeAmount > currentWorkArea.WorkAreaBalance.MaxLevel);
	}

	private void HandleWorkAreaUpgrade(int level)
	{
		var nextBoostLevel = currentWorkArea.WorkAreaBalance.NextBoostLevel;
		var previousBoostLevel = currentWorkArea.WorkAreaBalance.PreviousBoostLevel;

		if(currentWorkArea.Level == currentWorkArea.WorkAreaBalance.MaxLevel)
		{
			previousBoostLevel = currentWorkArea.WorkAreaBalance.MaxLevel - 1;
			nextBoostLevel = currentWorkArea.WorkAreaBalance.MaxLevel;
		}
		Setup(
			currentWorkArea.FloorData.FloorNumber,
			level,
			nextBoostLevel,
			(float)(level - previousBoostLevel) / (float)(nextBoostLevel - previousBoostLevel));
	}

	private void HandleOnWorkerChange(WorkerInfo previous, WorkerInfo current)
	{
		// A worker change reuses the level refresh, because the stat preview depends on the worker
		// count.
		HandleWorkAreaUpgrade(currentWorkArea.Level);
	}

	private void HandleUpgradeToggleChange(Toggle toggle)
	{
		var cost = currentWorkArea.GetUpgradeCost(CurrentUpgradeAmount);
		SetNextUpgradeCost(cost);
		UpdateButton();
		ShowWorkAreaInfo();
		UpdatePreviewFill();
		UpdateHardCurrencyReward();
	}

	private void HandleMoneyChanged(Number currentMoney)
	{
		var maximumUpgradeAmount = currentWorkArea.GetMaximumUpgradeAmount();
		SetMaximumUpgradeAmount(maximumUpgradeAmount);
		UpdateButton();
		var toggle = (ValuedToggle)upgradeToggle.ActiveToggle;
		// Only the -1 "max" amount depends on money, so only then are the cost, preview and reward
		// recomputed.
		if(toggle.value == -1)
		{
			HandleUpgradeToggleChange(upgradeToggle.ActiveToggle);
		}
	}

	private void UpdatePreviewFill()
	{
		var previousBoostLevel = currentWorkArea.WorkAreaBalance.PreviousBoostLevel;
		// The preview is capped at NextBoostLevel so its ratio never passes 1: previous 25, next
		// 50, level 40 plus 25 gives min(50, 65) = 50, which is a ratio of 1.
		var previewLevel = Mathf.Min(currentWorkArea.WorkAreaBalance.NextBoostLevel, currentWorkArea.FloorData.Level + CurrentUpgradeAmount);

		SetBoostPreviewFill((float)(previewLevel - previousBoostLevel) / (float)(currentWorkArea.WorkAreaBalance.NextBoostLevel - previousBoostLevel));
	}

	private void UpdateHardCurrencyReward()
	{
		// The reward counts every boost level up to the selected target level, as the upgrade
		// itself pays it; short of the next boost level it is zero.
		var targetLevel = currentWorkArea.FloorData.Level + CurrentUpgradeAmount;

		SetHardCurrencyAmount(currentWorkArea.GetHardCurrencyRewardAmount(targetLevel));
	}

	private void ClearEvents()
	{
		// The money and toggle handlers are removed even when no area was set yet; removing a
		// handler that was never added has no effect.
		if(currentWorkArea != null)
		{
			currentWorkArea.OnLevelUpgrade -= HandleWorkAreaUpgrade;
			currentWorkArea.OnChangeWorker -= HandleOnWorkerChange;
		}
		GameContext.Current.GameInfo.MoneyManager.MoneyChanged -= HandleMoneyChanged;
		upgradeToggle.OnToggleChange -= HandleUpgradeToggleChange;
		OnUpgradeClick = null;
	}
}
