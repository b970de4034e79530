/*
 * Base behaviour for a worker that carries load from its work area's source bench to its sink
 * bench. Setup attaches it to an area and picks its texture; LookForWork starts a DoWork coroutine
 * unless a cycle is running, and stays idle when the source, the worker's load and the collecting
 * flag show nothing to do. Each cycle walks to the source, waits LoadTime and takes up to its
 * spare capacity, walks to the sink, waits UnloadTime and deposits everything, walks back, then
 * raises OnWorkCycleCompleted. Boost multipliers scale trip and work times; StopWork halts
 * coroutines and blocks later starts.
 */
using System.Collections;
using UnityEngine;

public abstract class Worker : MonoBehaviour
{
    [SerializeField]
    private bool _ignoreX;
    [SerializeField]
    private bool _ignoreY;
    [SerializeField]
    private bool _ignoreZ;
    [SerializeField]
    private bool _lookAtTarget;
    [SerializeField]
    private bool _randomBench;
    [SerializeField]
    private Transform _workerAsset;
    protected bool GoingToCollect;
    protected Lormero.Number currentLoad;
    /// <summary>
    /// True while a DoWork cycle is in progress; LookForWork checks it so a second cycle is not
    /// started on top.
    /// </summary>
    protected bool working;

    protected AnimateChar _animateChar;
    protected TiledTextureHandler textureHandler;
    protected DropItemCreator _dropItemCreator;
    private bool _working;

    /// <summary>
    /// Counts sink visits and is passed to the drop item creator with each unload.
    /// </summary>
    private int _workTrip;

    /// <summary>
    /// Compared against a squared distance, so the actual cutoff is about 1.22 units.
    /// </summary>
    private const float MinimumDistanceFromBench = 1.5f;
    
    private const float BaseTripTimeMultiplier = 1f;
    private const float BaseWorkSpeedMultiplier = 1f;
    private const float BaseUpgradeCostMultiplier = 1f;

    /// <summary>
    /// Less is faster, more is better
    /// </summary>
    public float RoundTripTimeMultiplier { get; set; } = BaseTripTimeMultiplier;

    public float WorkSpeedMultiplier { get; set; } = BaseWorkSpeedMultiplier;

    public float UpgradeCostMultiplier { get; set; } = BaseUpgradeCostMultiplier;

    /// <summary>
    /// Cleared by StopWork and not set again in this class, so a stopped worker ignores later
    /// LookForWork calls.
    /// </summary>
    private bool _canWork = true;
    public int WorkerIndex { get; private set; } = -1;

    protected Worker()
    {
    }

    public event System.Action<Worker> OnWorkCycleCompleted;

    public WorkerInfo WorkerInfo { get; private set; }
    public HangarIdentification CurrentHangar => GameContext.Current.GameInfo.HangarId;
    protected BaseWorkArea WorkArea { get; private set; }
    protected Lormero.Number LoadCapacity => WorkerBalance.GetLoadCapacity();
    protected IWorkAreaBalance WorkerBalance => WorkArea.WorkAreaBalance;
    /// <summary>
    /// Each timing scales the area's balance value by a multiplier: a balance RoundTripTime of 4
    /// with multiplier 0.5 gives 2 seconds. LoadTime and UnloadTime both use WorkSpeedMultiplier.
    /// </summary>
    protected virtual float RoundTripTime => (WorkerBalance.RoundTripTime * RoundTripTimeMultiplier);
    protected virtual float UnloadTime => (WorkerBalance.UnloadTime * WorkSpeedMultiplier);
    protected virtual float LoadTime => (WorkerBalance.LoadTime * WorkSpeedMultiplier);

    protected virtual void Awake()
    {
        currentLoad = Lormero.Number.Zero;
        _animateChar = _workerAsset.GetComponent<AnimateChar>();
        textureHandler = GetComponent<TiledTextureHandler>();
        _dropItemCreator = GetComponent<DropItemCreator>();
    }

    public virtual void Setup(BaseWorkArea workArea, WorkerInfo workerInfo, int workerIndex)
    {
        WorkArea = workArea;
        working = false;
        WorkerInfo = workerInfo;
        WorkerIndex = workerIndex;
        SetupTexture(workerInfo);
    }

    public void LookForWork()
    {
        if (!working)
        {
            StartWork();
        }
    }

    public void StopWork()
    {
        // StopAllCoroutines ends any cycle midway, so working stays true and OnWorkCycleCompleted
        // is not raised for it.
        _canWork = false;
        StopAllCoroutines();
    }

    /* Setup */

    protected void SetupTexture(WorkerInfo workerInfo)
    {
        // Workers without a TiledTextureHandler keep their default look.
        if (textureHandler == null)
        {
            return;
        }

        HangarResources hangarResources = GameContext.Current.HangarResources;
        string textureId = workerInfo.WorkerCSV.Id;
        // The worker's CSV id is the key into the hangar's sprite coordinate table.
        textureHandler.SetTexture(hangarResources.WorkerCoordinateTranslator.GetCoordinate(textureId));
    }

    private void StartWork()
    {
        // if both sources and workers has no load left, no worker will move
        if (Mathn.ApproximatelyZero(WorkArea.WorkBenchSource.CurrentLoad) && Mathn.ApproximatelyZero(currentLoad) && !GoingToCollect)
        {
            // With nothing to carry and no collection under way, the worker stays idle until
            // LookForWork is called again.
            working = false;
        }
        else if (_canWork)
        {
            working = true;
            StartCoroutine(DoWork());
        }
    }

    protected IEnumerator GoToBench(WorkBench bench)
    {
        Vector3 startPos = transform.position;
        Vector3 endPos   = _randomBench ? GetRandomBenchPosition(bench) : bench.transform.position;
        // A worker already within range skips both the walk animation and the move; this check
        // uses the end position before any axis is ignored.
        if ((startPos - endPos).sqrMagnitude < MinimumDistanceFromBench)
        {
            yield break;
        }

        Animate(bench.Type);

        // Each ignored axis keeps its start coordinate, so the worker moves only along the others.
        if (_ignoreX)
            endPos.x = startPos.x;
        if (_ignoreY)
            endPos.y = startPos.y;
        if (_ignoreZ)
            endPos.z = startPos.z;

        yield return StartCoroutine(MoveToPosition(startPos, endPos));
    }

    protected Vector3 GetRandomBenchPosition(WorkBench bench)
    {
        Vector3 position1 = bench.GetRandomPivotPosition();
        Vector3 position2 = bench.GetRandomPivotPosition();
        // Picks a random point on the segment between two randomly chosen pivot positions.
        return position1 + Random.Range(0f,1f) * (position2 - position1);
    }

    protected virtual IEnumerator MoveToPosition(Vector3 startPos, Vector3 endPos)
    {
        if (endPos.x > startPos.x)
        {
            // Mirrors the asset horizontally when moving right; any other direction restores
            // normal scale.
            _workerAsset.localScale = new Vector3(-1,1,1);
        }
        else
        {
            _workerAsset.localScale = Vector3.one;
        }
        
        float delta = 0;
        float time  = 0;
        float rtt = RoundTripTime;
        while (delta < 1)
        {
            transform.position = Vector3.Lerp(startPos, endPos, delta);
            yield return null;
            time += Time.deltaTime;
            // Each leg takes half the round-trip time: with rtt 4, delta reaches 1 after 2
            // seconds. rtt is read once, so a boost changed mid-leg applies from the next leg. The
            // position is snapped afterwards because the last Lerp ran with delta below 1.
            delta = time / rtt * 2;
        }
        transform.position = endPos;
    }

    private void Animate(WorkBench.BenchType type)
    {
        switch (type)
        {
            case WorkBench.BenchType.Source:
                _animateChar?.Walk(false);
                break;
            case WorkBench.BenchType.Sink:
                _animateChar?.Walk(true);
                break;
        }
    }

    protected virtual IEnumerator DoWork()
    {
        // Set only while heading to and loading at the source; StartWork treats a set flag as
        // pending work.
        GoingToCollect = true;
        // Yielding a nested enumerator runs it as a sub-coroutine, so the legs run strictly one
        // after another.
        yield return WorkOnSource(WorkArea.WorkBenchSource);
        GoingToCollect = false;
        yield return WorkOnSink(WorkArea.WorkBenchSink);
        yield return GoToBench(WorkArea.WorkBenchSource);
        // working is cleared before the event is raised, so a handler can call LookForWork to
        // begin the next cycle right away.
        working = false;
        RaiseOnWorkCompleted();
        _animateChar?.Idle(false);
    }

    protected void RaiseOnWorkCompleted()
    {
        OnWorkCycleCompleted?.Invoke(this);
    }

    protected IEnumerator WorkOnSource(WorkBench bench)
    {
        yield return StartCoroutine(GoToBench(bench));
        _animateChar?.Load();
        // The load wait happens even if the source turns out empty and OnSourceWork takes nothing.
        yield return new WaitForSeconds(LoadTime);
        OnSourceWork(bench);
    }

    protected IEnumerator WorkOnSink(WorkBench bench)
    {
        yield return StartCoroutine(GoToBench(bench));
        _animateChar?.Work();
        
        // A worker with no load skips the unload wait and the drop effect but still plays the work
        // animations and counts the trip.
        if (!Mathn.ApproximatelyZero(currentLoad))
        {
            yield return new WaitForSeconds(UnloadTime);
            _dropItemCreator?.DropAnItem(transform.position, currentLoad, _workTrip);
        }
        _animateChar?.WorkComplete();
        _workTrip++;
        OnSinkWork(bench);
    }

    protected virtual void OnSinkWork(WorkBench bench)
    {
        // Deposits the whole load, even when it is zero, then empties the worker.
        bench.IncrementLoad(currentLoad);
        currentLoad = Lormero.Number.Zero;
    }

    protected virtual bool OnSourceWork(WorkBench bench)
    {
        Lormero.Number capacityLeft = LoadCapacity - currentLoad;
        // Takes the smaller of spare capacity and bench load: with capacity 10 and 3 carried, a
        // bench holding 5 gives 5 and a bench holding 20 gives 7.
        Lormero.Number taken = capacityLeft > bench.CurrentLoad ? bench.CurrentLoad : capacityLeft;

        if (Mathn.ApproximatelyZero(taken))
        {
            return false;
        }

        bench.SubtractLoad(taken);

        currentLoad += taken;

        return true;
    }

    public void UpdateBoost(float tripTimeMultiplier, float upgradeCostMultiplier, float workSpeedMultiplier)
    {
        RoundTripTimeMultiplier  = tripTimeMultiplier;
        UpgradeCostMultiplier = upgradeCostMultiplier;
        WorkSpeedMultiplier   = workSpeedMultiplier;
        
        // Any multiplier that differs exactly from its base value of 1 counts as boosting.
        var isBoosting = RoundTripTimeMultiplier != BaseTripTimeMultiplier ||
                         UpgradeCostMultiplier != BaseUpgradeCostMultiplier ||
                         WorkSpeedMultiplier != BaseWorkSpeedMultiplier;
        _animateChar?.Boost(isBoosting);
    }
}
