/*
 * Shows one of three lamp objects (cooldown, ready or active) for the boost state of the parent
 * work area. Awake subscribes to work-area and boost-manager events, hides all three and shows an
 * initial one. EvaluateLampState then picks active if any worker boost is active, ready if any
 * boost is available, and otherwise the cooldown object. An unassigned object leaves the current
 * one showing.
 */
using System.Linq;
using UnityEngine;

public class WorkAreaLamp : MonoBehaviour
{
	[SerializeField] private GameObject CooldownState;
	[SerializeField] private GameObject ReadyState;
	[SerializeField] private GameObject ActiveState;

	private BaseWorkArea workArea;
	private GameObject   currentState;


	private void Awake()
	{
		workArea = GetComponentInParent<BaseWorkArea>();

		workArea.OnBuffStart += EvaluateLampState;
		workArea.OnCooldownStart += _ => EvaluateLampState();
		workArea.WorkAreaBoostManager.OnWorkerCooldownEnd += _ => EvaluateLampState();
		workArea.OnChangeWorker += (x , y) => EvaluateLampState();

		if (CooldownState != null)
		{
			CooldownState.SetActive(false);
		}

		if (ReadyState != null)
		{
			ReadyState.SetActive(false);
		}

		if (ActiveState != null)
		{
			ActiveState.SetActive(false);
		}
		
		// This first pick checks cooldown before active, while EvaluateLampState checks active
		// first.
		if (workArea.Workers.Any(x => x.WorkerInfo.BoostOnCooldown))
		{
			if (CooldownState != null)
			{
				currentState = CooldownState;
			}
		}
		else if (workArea.Workers.Any(x => x.WorkerInfo.BoostActive))
		{
			if (ActiveState != null)
			{
				currentState = ActiveState;
			}
		}
		else if (ReadyState != null)
		{
			currentState = ReadyState;
		}

		if (currentState != null)
		{
			currentState.SetActive(true);
		}
	}

	private void OnEnable()
	{
		// OnEnable runs after Awake, so the lamp is checked again each time the object is enabled.
		EvaluateLampState();
	}

	private void EvaluateLampState()
	{
		if (workArea.AnyWorkerBoostActive)
		{
			Active();
		}
		else if (workArea.WorkAreaBoostManager.AnyBoostAvailable)
		{
			Ready();
		}
		else
		{
			Inactive();
		}
	}
    
	private void Active()
	{
		if (ActiveState == null)
		{
			return;
		}

		// Hides the shown object first, so only one lamp state is visible at a time.
		currentState.SetActive(false);

		currentState = ActiveState;

		currentState.SetActive(true);
	}
    
	private void Inactive()
	{
		if (CooldownState == null)
		{
			return;
		}

		currentState.SetActive(false);

		currentState = CooldownState;

		currentState.SetActive(true);
	}

	private void Ready()
	{
		if (ReadyState == null)
		{
			return;
		}

		currentState.SetActive(false);

		currentState = ReadyState;

		currentState.SetActive(true);
	}
}
