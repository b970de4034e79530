/*
 * A MonoBehaviour whose Start and Update are both empty.
 */
using UnityEngine;

public class BaseFloorProductionFeedback : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
