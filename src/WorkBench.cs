using System;
using System.Collections.Generic;
using System.Linq;
using Lormero;
using UnityEngine;
using Random = UnityEngine.Random;


/// <summary>
/// The WorkBench class manages the state and actions of a workbench in the game.
/// It extends <see cref="MonoBehaviour"/> and includes events and capacities for handling workbench operations.
/// </summary>
public class WorkBench : MonoBehaviour
{
	/// <summary>
	/// Gets the total potential load capacity of the workbench. This represents
	/// the maximum amount of load that the workbench can potentially handle at any floor level,
	/// calculated as infinity as no specific maximum value is known.
	/// </summary>
	/// <value>
	/// A <see cref="Number"/> that represents the maximum load capacity of the workbench,
	/// which is calculated as infinity, indicating an unlimited potential load handling capability.
	/// </value>
	public Number CapacityLoad { get; } = Number.Infinity;
	/// <summary>
	/// Gets the current load of the workbench.
	/// </summary>
	/// <value>
	/// A <see cref="Number"/> representing the current load on the workbench.
	/// </value>
	public Number CurrentLoad { get; private set; }
	/// <summary>
	/// Gets the floor number of the workbench.
	/// </summary>
	/// <value>
	/// An <see cref="int"/> representing the floor number where the workbench is located, starting from zero.
	/// </value>
	public int FloorNumber { get; private set; }
	/// <summary>
	/// Gets the current level of the workbench on the factory floor.
	/// </summary>
	/// <value>
	/// An <see cref="int"/> representing the workbench's level. Levels indicate the upgrade status of the workbench.
	/// </value>
	public int FloorLevel { get; private set; }

	/// <summary>
	/// Event triggered when the state of the workbench changes,
	/// with the new state passed as an argument of type <see cref="Number"/>.
	/// </summary>
	public event Action<Number> OnChange;

	/// <summary>
	/// Gets the amount of load capacity still available on the workbench.
	/// Calculated as the difference between the total capacity and the current load,
	/// unless the workbench is configured to have infinite capacity.
	/// If so, returns infinity.
	/// </summary>
	/// <value>
	/// A <see cref="Number"/> that represents the remaining load capacity on the workbench,
	/// or infinity if the workbench has an infinite capacity.
	/// </value>
	public Number AvailableCapacityLoad => _infiniteCapacity ? Number.Infinity : CapacityLoad - CurrentLoad;

	/// <summary>
	/// Source benches hand load out; Sink benches take it in.
	/// </summary>
	[Serializable]
	public enum BenchType
	{
		Source,
		Sink
	}

	/// <remarks>
	/// Serialized fields of BenchType:
	///  - 'type': Represents the WorkBench Type.
	/// </remarks>
	public BenchType Type;
	/// <summary>
	/// Each infinite flag changes one part of the load handling: capacity, subtraction or addition.
	/// </summary>
	[SerializeField] private bool   _uiShowValue;
	[SerializeField] private bool   _infiniteCapacity;
	[SerializeField] private bool   _infiniteSource;
	[SerializeField] private bool   infiniteSink;

	private List<WorkBenchPivot> workStationPivots;

	private void Awake()
	{
		workStationPivots = new List<WorkBenchPivot>(GetComponentsInChildren<WorkBenchPivot>());
	}

	public void Setup(int floor, int level, Number currentLoad)
	{
		FloorNumber = floor;
		FloorLevel = level;
		// The infinite flags override the saved load, so a loaded value is ignored for such
		// benches.
		CurrentLoad = currentLoad;

		if (_infiniteSource)
		{
			// Infinite source never goes down, because SubtractLoad returns early.
			CurrentLoad = Number.Infinity;
		}

		if (infiniteSink)
		{
			// Infinite sink stays at zero; IncrementLoad reports only the amount delivered.
			CurrentLoad = Number.Zero;
		}
	}

	public void SubtractLoad(Number load)
	{
		if (_infiniteSource)
		{
			return;
		}

		CurrentLoad -= load;
		OnChange?.Invoke(CurrentLoad);
	}

	public void IncrementLoad(Number load)
	{
		if (infiniteSink)
		{
			// Listeners get the delivered amount here, not a running total as with other benches.
			OnChange?.Invoke(load);
			return;
		}

		CurrentLoad += load;
		OnChange?.Invoke(CurrentLoad);
	}

	public void EmptyCurrentLoad()
	{
		// No OnChange fires, so listeners keep the old value until the next change.
		CurrentLoad = Number.Zero;
	}
	
	/// <summary>
	/// Retrieves the position of a random pivot point within the current WorkBench.
	/// </summary>
	/// <returns>
	/// Returns a <see cref="Vector3"/> representing the position of a randomly selected <see cref="WorkBenchPivot"/> from the list of pivots available on the WorkBench.
	/// If no pivots are available, the method will throw an exception related to index out of range.
	/// </returns>
	public Vector3 GetRandomPivotPosition()
	{
		// Pivots are gathered once in Awake, so pivots added later are not included.
		return workStationPivots.ElementAt(Random.Range(0, workStationPivots.Count)).transform.position;
	}

	public void UpgradeWorkbench(int levels)
	{
		FloorLevel += levels;
	}
}
