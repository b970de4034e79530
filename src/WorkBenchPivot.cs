using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Represents a pivot point within a WorkBench. This class is a component of the Unity game object.
/// </summary>
public class WorkBenchPivot : MonoBehaviour
{
}
