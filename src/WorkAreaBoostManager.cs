/*
 * Tracks worker boosts for one BaseWorkArea. Boosted workers join boostedWorkers, and their CSV
 * data is added to the shared WorkAreaBoost. BoostRoutine polls every frame, moves workers whose
 * boost has ended into cooldown, and pushes the combined multipliers to every worker.
 * WorkAreaCooldownRoutine polls the cooldown list once a second, publishes LowestCooldown and
 * raises OnWorkerCooldownEnd. Both coroutines run on the work area, and each starts only when its
 * handle is null; worker swaps arrive through OnChangeWorker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WorkAreaBoostManager
{
	/// <summary>
	/// Workers whose boost currently counts toward WorkAreaBoost; BoostRoutine removes each one
	/// once its boost ends.
	/// </summary>
	private readonly List<WorkerInfo> boostedWorkers = new List<WorkerInfo>();
	/// <summary>
	/// Workers in cooldown; WorkAreaCooldownRoutine drops each one once its cooldown is over.
	/// </summary>
	private readonly List<WorkerInfo> cooldownWorkers = new List<WorkerInfo>();
	
	public WorkAreaBoost WorkAreaBoost { get; } = new WorkAreaBoost();


	private BaseWorkArea workArea;
	/// <summary>
	/// Null when the routine is not running; it is cleared when the routine ends.
	/// </summary>
	private Coroutine workAreaBoostCoroutine;
	private Coroutine cooldownsRoutine;

	
	public WorkAreaBoostManager(BaseWorkArea workArea)
	{
		this.workArea = workArea;

		workArea.OnChangeWorker += OnWorkerChange;
	}

	public event Action<WorkerInfo> OnWorkerBuffStart;
	public event Action<WorkerInfo> OnWorkerCooldownStart;
	public event Action<WorkerInfo> OnWorkerCooldownEnd;
	
	
	
	public bool AnyBoostActive => boostedWorkers.Count > 0;
	public bool AnyBoostAvailable => workArea.Workers.Any(x => x.WorkerInfo.BoostAvailable);
	public float LowestCooldown { get; private set; }

	
	private void OnWorkerChange(WorkerInfo previous, WorkerInfo current)
	{
		// previous can be null; RemoveWorker returns early in that case.
		RemoveWorker(previous);

		if (current.BoostActive)
		{
			// Reuses the stored TriggeredDate, so the boost keeps its original start time.
			TriggerBoostForWorker(current, current.TriggeredDate);

			if (workAreaBoostCoroutine == null)
			{
				workAreaBoostCoroutine = workArea.StartCoroutine(BoostRoutine());
			}
		}
		else if (current.BoostOnCooldown)
		{
			StartWorkerCooldownRoutine(current);
			
			OnWorkerCooldownStart?.Invoke(current);
		}

		// Removing previous may change the multipliers, so they are pushed again.
		UpdateWorkersBoost();
	}

	public bool TriggerWorkAreaBoost(DateTime triggerTime)
	{
		var anyTriggered = false;
		
		// A worker's cooldown runs from its trigger, so workers already boosted count as on
		// cooldown and calling this twice does not add them again.
		foreach (var worker in workArea.Workers)
		{
			if (!worker.WorkerInfo.BoostOnCooldown)
			{
				anyTriggered = true;
				TriggerBoostForWorker(worker.WorkerInfo, triggerTime);
			}
		}

		if (anyTriggered)
		{
			if (workAreaBoostCoroutine == null)
			{
				workAreaBoostCoroutine = workArea.StartCoroutine(BoostRoutine());
			}
		}

		return anyTriggered;
	}
	
	private void TriggerBoostForWorker(WorkerInfo worker, DateTime triggerTime)
	{
		boostedWorkers.Add(worker);
		WorkAreaBoost.Add(worker.WorkerCSV);
		
		worker.TriggeredDate = triggerTime;
		
		OnWorkerBuffStart?.Invoke(worker);
	}

	private IEnumerator BoostRoutine()
	{
		// Starts as true, so the first pass always pushes the multipliers.
		var changed = true;

		bool anyBoostActive;

		do
		{
			anyBoostActive = false;
	
			// Walks backwards so that RemoveAt does not skip the next entry.
			for (var i = boostedWorkers.Count - 1; i >= 0; i--)
			{
				var worker = boostedWorkers[i];
	
				if (worker.BoostActive)
				{
					anyBoostActive = true;
				}
				else
				{
					changed = true;
	
					boostedWorkers.RemoveAt(i);
					WorkAreaBoost.Remove(worker.WorkerCSV);
					
					OnWorkerCooldownStart?.Invoke(worker);
					
					StartWorkerCooldownRoutine(worker);
				}
			}
			
			if (changed)
			{
				UpdateWorkersBoost();
				changed = false;
			}
	
			yield return null;
		} while (anyBoostActive);

		// Cleared so that the next trigger can start a new routine.
		workAreaBoostCoroutine = null;
	}

	private void RemoveWorker(WorkerInfo workerInfo)
	{
		if (workerInfo == null)
		{
			return;
		}
		
		WorkAreaBoost.Remove(workerInfo.WorkerCSV);
		boostedWorkers.Remove(workerInfo);
		cooldownWorkers.Remove(workerInfo);
	}

	private void StartWorkerCooldownRoutine(WorkerInfo workerInfo)
	{
		cooldownWorkers.Add(workerInfo);
		
		if (cooldownsRoutine == null)
		{
			cooldownsRoutine = workArea.StartCoroutine(WorkAreaCooldownRoutine());
		}
	}

	private void UpdateWorkersBoost()
	{
		foreach (var worker in workArea.Workers)
		{
			worker.UpdateBoost(WorkAreaBoost.TripTimeMultiplier, WorkAreaBoost.UpgradeCostMultiplier, WorkAreaBoost.WorkSpeedMultiplier);
		}
	}
	
	private IEnumerator WorkAreaCooldownRoutine()
	{
		// One instance is reused on every pass.
		WaitForSeconds waitForSeconds = new WaitForSeconds(1);

		List<WorkerInfo> removedWorkers = new List<WorkerInfo>();
		
		while (cooldownWorkers.Count > 0)
		{
			// The minimum is taken over every listed worker, including those removed in this pass.
			float lowest = cooldownWorkers[0].CooldownTimeLeft;

			for (int i = cooldownWorkers.Count - 1; i >= 0; i--)
			{
				WorkerInfo worker = cooldownWorkers[i];

				if (worker.CooldownTimeLeft < lowest)
				{
					lowest = worker.CooldownTimeLeft;
				}
				
				if (!worker.BoostOnCooldown)
				{
					cooldownWorkers.RemoveAt(i);
					removedWorkers.Add(worker);
				}
			}

			LowestCooldown = lowest;
			
			// Events are raised after the loop, so handlers do not run while cooldownWorkers is
			// being walked.
			removedWorkers.ForEach(x => OnWorkerCooldownEnd?.Invoke(x));
			removedWorkers.Clear();

			yield return waitForSeconds;
		}

		cooldownsRoutine = null;
	}
}
