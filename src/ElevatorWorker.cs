using System;
using System.Collections;
using System.Linq;
using Lormero;
using UnityEngine;

/// <summary>
/// Represents an Elevator worker within the factory environment.
/// This class is derived from the Worker class and manages the elevator's operations, including floor capacity calculations and interactions with work benches.
/// </summary>
public class ElevatorWorker : Worker
{
	private int destinationIndex;
	private ElevatorWorkArea elevatorArea;
	private Number[] floorCapacities = new Number[0];

	/// <summary>
	/// Gets or sets the array of game objects that represent visual cargo boxes carried by the Elevator.
	/// Each GameObject can be toggled active or inactive to visually indicate the amount of cargo carried by the worker.
	/// </summary>
	public GameObject[] CargoBoxes { get; set; }

	/// <summary>
	/// Gets the array of GameObjects representing fuel barrels attached to the worker,
	/// which visually represent the fuel load. Each barrel can be toggled active or inactive to denote
	/// the amount of fuel being carried at the moment.
	/// </summary>
	/// <value>
	/// An array of GameObjects representing fuel barrels.
	/// </value>
	public GameObject[] FuelBarrels { get; set; }

	/// <summary>
	/// Scales the base unload time by this floor's share of a full load; for example, a share of 20
	/// out of a capacity of 100 with base time 5 gives 1 second.
	/// </summary>
	protected override float UnloadTime
	{
		get
		{
			Number totalUnloadTime = GetCapacityByFloor(destinationIndex) * base.UnloadTime;
			return (totalUnloadTime / LoadCapacity).ToSingle();
		}
	}

	protected override float RoundTripTime
	{
		get
		{
			float halfTrip = base.RoundTripTime * 0.5f;
			// The trip down from the source takes half a round trip; each floor hop takes that
			// half divided by the number of floors.
			return GoingToCollect ? halfTrip : halfTrip / elevatorArea.Workbenches.Count;
		}
	}

	/// <summary>
	/// Sets up the elevator worker.
	/// </summary>
	/// <param name="area">The base work area.</param>
	/// <param name="workerInfo"> The worker's info, such as <see cref="WorkerInfo.WorkerCSV">CSV data</see>.</param>
	/// <param name="workerIndex"> The worker's index. </param>
	public override void Setup(BaseWorkArea area, WorkerInfo workerInfo, int workerIndex)
	{
		base.Setup(area, workerInfo, workerIndex);

		elevatorArea = area as ElevatorWorkArea;

		// Setup may run more than once, and each run adds another handler.
		OnLoadChange += UpdateVisualCargo;

		SetupTexture(workerInfo);
	}

	/// <summary>
	/// Event triggered when the load of the Elevator changes.
	/// This event can be subscribed to receive notifications about changes in the current load being carried by the Elevator.
	/// </summary>
	public event Action<Number> OnLoadChange;
	
	/// <summary>
	/// Calculates the capacities of each floor in the Elevator's workarea, based on the equipment level and the current load.
	/// </summary>
	/// <param name="hangar">The hangar identification.</param>
	/// <param name="currentLoad">The current load of the Elevator.</param>
	/// <param name="workArea">The Elevator's workarea.</param>
	/// <param name="initialFloor">The initial floor to start the calculation from.</param>
	/// <returns>An array of <see cref="Number"/> representing the capacities of each floor.</returns>
	public static Number[] CalculateFloorsCapacities(HangarIdentification hangar, Number currentLoad, ElevatorWorkArea workArea, int initialFloor = 0)
	{
		BalanceDatabase db = BalanceDatabase.Instance;
		var workbenches = workArea.Workbenches;
		// Entry 0 belongs to initialFloor, so indexes are shifted by initialFloor.
		Number[] floorCapacities = new Number[workbenches.Count - initialFloor];
		Number fullCapacity = Number.Zero;

		for (int i = initialFloor; i < workbenches.Count; i++)
		{
			fullCapacity += db.GetEngineerBalance(hangar, i, workbenches[i].FloorLevel)
				.GetTotalCapacity(workArea.WorkerCount);
		}

		for (int i =  initialFloor; i < workbenches.Count; i++)
		{
			Number capacity = db.GetEngineerBalance(hangar, i, workbenches[i].FloorLevel).GetTotalCapacity(workArea.WorkerCount);
			// Shares are proportional to capacity; for example, capacities 30 and 10 with load 8
			// give 6 and 2. A zero total divides by zero.
			floorCapacities[i - initialFloor] = capacity * currentLoad / fullCapacity;
		}

		return floorCapacities;
	}

	/// <summary>
	/// Retrieves the capacity of the elevator's selected floor.
	/// </summary>
	/// <param name="floor">The floor number.</param>
	/// <returns>A <see cref="Number"/> representing how much of the current load the elevator delivers to the floor.</returns>
	private Number GetCapacityByFloor(int floor)
	{
		// Indexes floorCapacities directly, which matches floor numbers only when initialFloor was
		// 0.
		return floorCapacities.ElementAt(floor);
	}
	
	/// <inheritdoc/>
	protected override IEnumerator MoveToPosition(Vector3 startPos, Vector3 endPos)
	{
		// Reads the trip time once so a boost that changes mid-trip does not make the lerp jump.
		var currentTripTime = RoundTripTime;
		
		float time = 0;
		float delta = 0;
		
		while (delta < 1)
		{
			transform.position = Vector3.Lerp(startPos, endPos, delta);

			yield return null;

			time += Time.deltaTime;
			
			delta = time / currentTripTime;
		}
		
		transform.position = endPos;
	}

	/// <summary>
	/// Processes the work carried on the workbench's data source.
	/// </summary>
	/// <param name="bench">The current workbench.</param>
	/// <returns>Whether the worker can keep operating or needs to refresh (e.g: was a valid operation and can continue)."/></returns>
	protected override bool OnSourceWork(WorkBench bench)
	{
		// Anything above capacity counts as full, so nothing more is taken.
		var currentLoadIsFull = currentLoad > LoadCapacity;
		Number available = currentLoadIsFull ? Number.Zero : LoadCapacity - currentLoad;
		Number amount = available > bench.CurrentLoad ? bench.CurrentLoad : available;

		if (Mathn.ApproximatelyZero(amount))
		{
			floorCapacities = new Number[0];
			return false;
		}
		
		bench.SubtractLoad(amount);
		currentLoad += amount;

		// Shares are recalculated on every load, so they always add up to the current load.
		floorCapacities = CalculateFloorsCapacities(CurrentHangar, currentLoad, elevatorArea);
		
		OnLoadChange?.Invoke(currentLoad);
		return true;
	}
	
	/// <summary>
	/// Processes the work carried on the workbench's data sink.
	/// </summary>
	/// <param name="bench">The current workbench.</param>
	protected override void OnSinkWork(WorkBench bench)
	{
		Number amount = GetCapacityByFloor(bench.FloorNumber);
		bench.IncrementLoad(amount);
		currentLoad -= amount;
		
		// When the load runs out through rounding, it is refilled with the shares for the
		// remaining floors.
		if (currentLoad <= Number.Zero)
		{
			currentLoad = floorCapacities.Skip(bench.FloorNumber + 1).Aggregate(Number.Zero,
				(sum, share) => sum + share);
		}

		OnLoadChange?.Invoke(currentLoad);
	}
	/// <summary>
	/// Updates the visual cargo that will appear on the elevator as it loads cargoes.
	/// </summary>
	/// <param name="currentLoad"></param>
	private void UpdateVisualCargo(Number currentLoad)
	{
		foreach (var crate in CargoBoxes)
		{
			crate.SetActive(false);
		}

		foreach (var fuelBarrel in FuelBarrels)
		{
			fuelBarrel.SetActive(false);
		}

		// Clamping keeps an overload from indexing beyond the visual arrays.
		var progress = Mathf.Clamp01((currentLoad / LoadCapacity).ToSingle());
		
		var state = GameContext.Current.Mission.CurrentState.State;
	
		if (state >= ObjectiveStateEnum.FuelObjectiveState)
		{
			// Ceiling shows at least one barrel for any load above zero; for example, 0.3 times 5
			// gives 2.
			var quantity = (int)Math.Ceiling(progress * FuelBarrels.Length);
			
			for (int i = 0; i < quantity; i++)
			{
				FuelBarrels[i].SetActive(true);
			}
		}
		else
		{
			var quantity = (int)Math.Ceiling(progress * CargoBoxes.Length);
			
			for (int i = 0; i < quantity; i++)
			{
				CargoBoxes[i].SetActive(true);
			}
		}
	}
	/// <summary>
	/// Coroutine representing one work cycle of the Elevator: it collects from the source, delivers to each floor and returns to the source.
	/// </summary>
	/// <returns>The coroutine enumerator of the cycle.</returns>
	protected override IEnumerator DoWork()
	{
		GoingToCollect = true;

		yield return WorkOnSource(elevatorArea.WorkBenchSource);
		
		GoingToCollect = false;
		
		for (int i = 0; i < elevatorArea.Workbenches.Count; i++)
		{
			var bench = elevatorArea.Workbenches[i];
			destinationIndex = i;

			// Stops early when fewer shares exist than floors, for instance after no load was
			// collected.
			var floorCount = Mathf.Min(floorCapacities.Length, elevatorArea.Workbenches.Count);
			
			if (destinationIndex >= floorCount)
			{
				break;
			}
			
			yield return WorkOnSink(bench);
		}

		GoingToCollect = true;
		
		// Whatever is left after the last floor is dropped, not returned to the source.
		currentLoad = Number.Zero;
		
		OnLoadChange?.Invoke(currentLoad);

		_animateChar?.Idle(true);
		
		yield return GoToBench(elevatorArea.WorkBenchSource);

		working = false;

		RaiseOnWorkCompleted();
	}
}
