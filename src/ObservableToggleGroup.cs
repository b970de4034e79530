/*
 * Extends the UI ToggleGroup so that any child toggle turning on raises OnToggleChange with the
 * active toggle, and it turns the first child on at start. Turning a toggle off raises nothing, so
 * switching from one toggle to another raises the event once.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ObservableToggleGroup : ToggleGroup
{
	public event Action<Toggle> OnToggleChange;

	public Toggle[] Toggles
	{
		get
		{
			return GetComponentsInChildren<Toggle>(true);
		}
	}

	protected override void Start()
	{
		foreach(var toggle in Toggles)
		{
			toggle.onValueChanged.AddListener((isOn) =>
				{
					if(!isOn)
						return;
					if(OnToggleChange != null)
						OnToggleChange(ActiveToggle);
				});
		}

		SetToggleOn(Toggles.First());
	}

	private void SetToggleOn(Toggle toggle)
	{
		toggle.isOn = true;
	}

	public Toggle ActiveToggle
	{
		get
		{
			// Falls back to the first child when no toggle in the group is on, so callers get a
			// toggle whenever at least one child exists.
			return ActiveToggles().FirstOrDefault(e => e.isOn) ?? Toggles.First();
		}
	}
}
