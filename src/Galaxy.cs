/*
 * Gathers every Planet component under this object when it wakes and exposes them as a read-only
 * list, alongside two serialized camera bound pivots.
 */
using System.Collections.Generic;
using UnityEngine;

public class Galaxy : MonoBehaviour
{
    [SerializeField] private Transform cameraUpperBoundPivot;
    [SerializeField] private Transform cameraLowerBoundPivot;
    private Planet[] planets;

    public Transform CameraUpperBoundPivot => cameraUpperBoundPivot;
    public Transform CameraLowerBoundPivot => cameraLowerBoundPivot;

    public IReadOnlyList<Planet> Planets => planets;

    private void Awake()
    {
        planets = GetComponentsInChildren<Planet>();
    }
}
