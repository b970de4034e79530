using Lormero;
using UnityEngine;

/// <summary>
/// Represents the Engineer's worker state and behavior...
/// </summary>
public class EngineerWorker : Worker
{
	/// <summary>
	/// Uses Worker behaviour without changes.
	/// </summary>
	public EngineerWorker() {}
}
