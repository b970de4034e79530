/*
 * Shows one of three states on a work area's boost button and triggers the boost when clicked. The
 * button is on while a worker boost runs, ready when a boost is available, and off otherwise.
 * Setup hooks EvaluateButtonState to the area's buff, cooldown, cooldown-end and worker-change
 * events; the overloads only adapt those events' signatures. Setting Interactable to false forces
 * the off state until it is set to true again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.Tweens;
using Lormero;

using StatusTypes = WorkerInfo.Statuses;
using Lormero.UI;

public class WorkerBoostButtonUI : MonoBehaviour, IInteractable
{
	[SerializeField]
	protected UI3DElement activateBoostButton;

	[SerializeField]
	private HorizontalCenteredLayoutGroup availableWorkerCounter;

	[SerializeField]
	private GameObject onState;

	[SerializeField]
	private GameObject offState;

	[SerializeField]
	private GameObject readyState;

	[SerializeField]
	private GameObject noBoostAvailableImage;

	private GameObject currentState;
	private BaseWorkArea workArea;
	private bool interactable = true;

	public bool Interactable
	{
		get
		{
			return this.interactable;
		}
		set
		{
			this.interactable = value;
			if(!value)
			{
				Inactive();
			}
			else
			{
				EvaluateButtonState();
			}
		}
	}

	public void Setup(BaseWorkArea workArea)
	{
		if(activateBoostButton != null)
			activateBoostButton.SetPivot(workArea.UiPivotTriggerManager);
		this.workArea = workArea;
		workArea.OnBuffStart += EvaluateButtonState;
		workArea.OnCooldownStart += EvaluateButtonState;
		workArea.WorkAreaBoostManager.OnWorkerCooldownEnd += EvaluateButtonState;
		workArea.OnChangeWorker += EvaluateButtonState;
		activateBoostButton.GetComponent<Button>().onClick.AddListener(OnClick);

		// All states start hidden; EvaluateButtonState then turns on exactly one and records it in
		// currentState.
		onState.SetActive(false);
		offState.SetActive(false);
		readyState.SetActive(false);

		UpdateAvailableBoostCountIndicator(0);
		EvaluateButtonState();
	}

	private void OnDestroy()
	{
		workArea.OnBuffStart -= EvaluateButtonState;
		workArea.OnCooldownStart -= EvaluateButtonState;
		workArea.WorkAreaBoostManager.OnWorkerCooldownEnd -= EvaluateButtonState;
		workArea.OnChangeWorker -= EvaluateButtonState;
	}

	private void OnEnable()
	{
		EvaluateButtonState();
	}

	private void OnClick()
	{
		if(this.Interactable && workArea != null)
		{
			workArea.TriggerWorkAreaBoost(DateTime.UtcNow);
		}
	}

	private void EvaluateButtonState(WorkerInfo previous, WorkerInfo current)
	{
		EvaluateButtonState();
	}

	private void EvaluateButtonState(WorkerInfo worker)
	{
		EvaluateButtonState();
	}

	private void EvaluateButtonState(float cooldown)
	{
		EvaluateButtonState();
	}

	private void EvaluateButtonState()
	{
		// Off when Interactable is false, when no area is set, or when the button is not active in
		// the hierarchy; OnEnable evaluates the state again once it is active.
		if(!Interactable || workArea == null || !isActiveAndEnabled)
		{
			Inactive();
			return;
		}

		// A running boost takes priority, so "on" shows even while more boosts are ready.
		if(workArea.AnyWorkerBoostActive)
			Active();
		else if (workArea.WorkAreaBoostManager.AnyBoostAvailable)
			Ready();
		else
			Inactive();
	}

	private void Active()
	{
		// Each state method hides the previous state object first, so only one state is ever
		// shown.
		if(currentState != null)
			currentState.SetActive(false);
		currentState = onState;
		currentState.SetActive(true);
		// In the on state, this image appears once no further boost is available.
		noBoostAvailableImage.SetActive(!workArea.WorkAreaBoostManager.AnyBoostAvailable) ;
		this.activateBoostButton.GetComponent<Button>().interactable = true;
		UpdateAvailableBoostCountIndicator(workArea.AvailbaleWorkerBoostCount);
	}

	private void Inactive()
	{
		if(currentState != null)
			currentState.SetActive(false);
		currentState = offState;
		currentState.SetActive(true);
		this.activateBoostButton.GetComponent<Button>().interactable = false;
		// The off state always shows a count of zero.
		UpdateAvailableBoostCountIndicator(0);
	}

	private void Ready()
	{
		if(currentState != null)
			currentState.SetActive(false);
		currentState = readyState;
		currentState.SetActive(true);
		this.activateBoostButton.GetComponent<Button>().interactable = true;
		UpdateAvailableBoostCountIndicator(workArea.AvailbaleWorkerBoostCount);
	}

	private void UpdateAvailableBoostCountIndicator(int count)
	{
		availableWorkerCounter.UpdateLayout(count);
	}
}
