/*
 * Base view for a work area's floating controls. Setup binds the upgrade button and the boost
 * button to the area, and ClickUpgrade raises OnUpgrade for listeners. The SetActive methods show
 * or hide the upgrade button and level text, and switch the boost button's interactivity. Awake
 * must run before Setup, because Setup uses the boost button that Awake finds.
 */
using System;
using Lormero;
using Lormero.Formatters;
using Lormero.UI;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class WorkAreaUI : MonoBehaviour
{
	[SerializeField]
	public UpgradeWorkAreaUI _upgradeFloorButton;

	[SerializeField]
	protected Text _floorLevel;

	public WorkerBoostButtonUI BoostButtonUI { get; protected set; }
	public BaseWorkArea WorkArea { get; protected set; }
	public event Action OnUpgrade;

	protected virtual void Awake()
	{
		BoostButtonUI = GetComponentInChildren<WorkerBoostButtonUI>();
	}

	public virtual void Setup(BaseWorkArea workArea)
	{
		WorkArea = workArea;
		if (_upgradeFloorButton != null)
			_upgradeFloorButton.Setup(workArea.UiPivotAreaUpgrade, workArea);

		BoostButtonUI.Setup(workArea);
	}

	public void ClickUpgrade()
	{
		if (OnUpgrade != null)
			OnUpgrade();
	}

	public void SetLevel(int level)
	{
		_floorLevel.text = level.ToString();
	}

	public void SetActive(bool active)
	{
		SetWorkAreaButtonsActive(active);
		SetManagerUIActive(active);
	}

	public void SetWorkAreaButtonsActive(bool active)
	{
		SetUpgradeFloorButtonActive(active);
		if (_floorLevel != null)
		{
			_floorLevel.gameObject.SetActive(active);
		}
	}

	public void SetManagerUIActive(bool active)
	{
		if (BoostButtonUI != null)
		{
			BoostButtonUI.Interactable = active;
		}
	}

	/// <summary>
	/// Virtual so subclasses can change what hiding means; the under-construction panel hides its
	/// whole object.
	/// </summary>
	public virtual void SetUpgradeFloorButtonActive(bool active)
	{
		if (_upgradeFloorButton != null)
		{
			_upgradeFloorButton.gameObject.SetActive(active);
		}
	}
}
