using UnityEngine;

/// <summary>
/// Represents a worker responsible for delivering materials or items across the factory.
/// </summary>
public class DelivererWorker : Worker
{
	/// <inheritdoc />
	protected override void Awake()
	{
		base.Awake();

		// Deliverers begin by heading to the source bench.
		GoingToCollect = true; // * Treating the 'GoingToCollect' property as a flag to indicate that the Deliverer Worker is currently going to the source of deliverance (WorkBenchSource).
	}
	
}
