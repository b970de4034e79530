/*
 * Manages a column of worker slots for one work area. Awake collects the child WorkerSlotUI
 * components and listens to their clicks, Setup binds a work area and fills the slots, and
 * OnLevelChange refills them when the area reports a free slot. Only one slot is highlighted at a
 * time, and each fill ends by selecting the first slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActiveWorkersManagerUI : MonoBehaviour
{
    private BaseWorkArea workArea;
    private string workstation;

    private WorkerSlotUI[] workerSlots;
    private WorkerSlotUI activeWorkerSlot;

    public IEnumerable<Transform> WorkerSlots
    {
        get
        {
            // Slots may be requested before Awake, while still inactive, so all are gathered on first access.
            if (workerSlots == null)
            {
                workerSlots = GetComponentsInChildren<WorkerSlotUI>(true);
            }

            return workerSlots.Select(x => x.transform);
        }
    }

    private void Awake()
    {
        // Only slots active under this object at this point are collected and wired to clicks,
        // replacing any array the WorkerSlots getter built earlier.
        workerSlots = GetComponentsInChildren<WorkerSlotUI>();
        foreach (WorkerSlotUI workerSlotUI in workerSlots)
        {
            workerSlotUI.OnClick += OnSlotClickHandler;
        }
    }

    public void Setup(BaseWorkArea workArea)
    {
        this.workArea = workArea;
        SetupSlots();
    }

    private void OnSlotClickHandler(WorkerSlotUI slot)
    {
        // The previous slot is deselected first so only one frame shows the selected color.
        if (activeWorkerSlot != null)
        {
            activeWorkerSlot.SetSelected(false);
        }

        activeWorkerSlot = slot;
        activeWorkerSlot.SetSelected(true);
    }

    public void OnLevelChange()
    {
        if (workArea.WorkerSlotAvailable)
        {
            SetupSlots();
        }
    }

    private void SetupSlots()
    {
        for (int i = 0; i < workerSlots.Length; i++)
        {
            if (i < workArea.WorkAreaBalance.MaxWorkers)
            {
                workerSlots[i].gameObject.SetActive(true);
                // SingleOrDefault throws if two workers share an index, and gives null when none
                // matches, which the slot shows as an empty position.
                Worker worker = workArea.Workers.SingleOrDefault(x => x.WorkerIndex == i);
                workerSlots[i].SetWorker(workArea, worker == null ? null : worker.WorkerInfo, i);
            }
            else
            {
                workerSlots[i].gameObject.SetActive(false);
            }
        }

        OnSlotClickHandler(workerSlots[0]);
    }
}
