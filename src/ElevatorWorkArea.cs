/*
 * Runs an elevator floor and keeps its registered work benches ordered by distance from the source
 * bench. Each created worker starts at the source bench, carries the cage and the shared cargo
 * props, and its load changes are passed on through OnLoadChange. Balance and multi-level upgrade
 * cost come from the elevator entries for the current hangar.
 */
using System.Collections.Generic;
using Lormero;
using UnityEngine;
/// <summary>
/// Class that represents an Elevator work area.
/// </summary>
public class ElevatorWorkArea : WorkArea<ElevatorWorker>
{
    [SerializeField]
    private List<WorkBench> workBenches;

    [Header("ELEVATOR TRANSFORMS")]
    [SerializeField]
    private Transform _elevatorCage;
    [SerializeField]
    private Transform _elevatorMachine;

    [Header("ELEVATOR CONTENT")]
    [SerializeField]
    private GameObject[] _resourcesBoxes;
    [SerializeField]
    private GameObject[] _fuelBarrels;
    
    [Header("UI CAMERA PIVOTS")]
    [SerializeField]
    private Transform _uiTopPivot;

    public event System.Action<Number> OnLoadChange;
    public Transform TopPivot
    {
        get
        {
            return _uiTopPivot;
        }
    }

    public override IWorkAreaBalance WorkAreaBalance
    {
        get
        {
            return balance.
                GetElevatorBalance(
                    CurrentHangar,
                    Level);
        }
    }
    public IReadOnlyList<WorkBench> Workbenches
    {
        get { return workBenches; }
    }

    protected override void Awake()
    {
        base.Awake();
        // Gives AddWorkbench a list to insert into when none was serialized.
        if (workBenches == null)
        {
            workBenches = new List<WorkBench>();
        }
    }
    /// <summary>
    /// Adds a workbench to the list of workbenches. The workbenches are ordered by their 
    /// distance from the source, near workbenches first.
    /// </summary>
    /// <param name="bench">Workbench to add.</param>
    public void AddWorkbench(WorkBench bench)
    {
        // A change on any added bench sends every worker to look for work again, as Setup does for
        // the source and sink.
        bench.OnChange += x => MakeWorkersWork();
        float distanceFromSource = Vector3.Distance(WorkBenchSource.transform.position, bench.transform.position);
        // Defaults to appending; the loop moves the slot to just before the first bench that lies
        // farther from the source. With benches at distances 2 and 8, a new bench at 5 goes to
        // index 1; a tie lands after the existing bench because the comparison is strict.
        int insetPosition = workBenches.Count;
        for (int i = 0; i < workBenches.Count; ++i)
        {
            float distanceFromList = Vector3.Distance(workBenches[i].transform.position, WorkBenchSource.transform.position);
            if (distanceFromSource < distanceFromList)
            {
                insetPosition = i;
                break;
            }
        }
        workBenches.Insert(insetPosition, bench);
    }

    protected override ElevatorWorker CreateWorker(
        WorkerInfo workerInfo,
        int workerIndex)
    {

        ElevatorWorker worker = base.CreateWorker(workerInfo, workerIndex);
        worker.transform.position = WorkBenchSource.transform.position;        
        // Re-raises each worker's load change so listeners subscribe once on the work area instead
        // of on each worker.
        worker.OnLoadChange += n => OnLoadChange?.Invoke(n);
        worker.CargoBoxes = _resourcesBoxes;
        worker.FuelBarrels = _fuelBarrels;
        
        // Parenting the cage to the worker makes it follow that worker's movement; a worker
        // created later takes the cage over.
        _elevatorCage.SetParent(worker.transform);
        
        return worker;
    }

    public void PositionElevatorEngine(float distanceFromGround)
    {
        // Sets a world position straight up from the origin, so the work area's own x and z are
        // not used.
        _elevatorMachine.transform.position = Vector3.up * distanceFromGround;
    }

    public Transform MachinePosition
    {
        get
        {
            return _elevatorMachine;
        }
    }
    
    public override Number GetUpgradeCost(int levelAmount)
    {
        BalanceDatabase db = BalanceDatabase.Instance;
        Number upgradeCost = Number.Zero;

        // Same cap as the other work areas: from level 2 with a cap of 4, asking for 5 levels sums
        // only levels 2 and 3.
        int maxLevel = Mathf.Min(Level + levelAmount, ElevatorBalance.MaxLevel);

        for (int level = Level; level < maxLevel; level++)
        {
            upgradeCost += db
                .GetElevatorBalance(CurrentHangar, level)
                .GetUpgradeCost();
        }
        // The boost multiplier applies once to the total.
        return upgradeCost * WorkAreaBoost.UpgradeCostMultiplier;
    }

    protected override IWorkAreaBalance GetBalance(int level)
    {
        return balance.GetElevatorBalance(CurrentHangar, level);
    }
}
