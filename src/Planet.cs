/*
 * Holds a serialized planet id and, once awake, the HangarReference components found among its
 * children, exposed as a read-only list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Planet : MonoBehaviour
{
    [SerializeField] private int planetId;
    private HangarReference[] hangarReferences;
    public IReadOnlyList<HangarReference> Hangars => hangarReferences;
    public Vector3 Position => transform.position;
    public int PlanetId => planetId;

    private void Awake()
    {
        hangarReferences = GetComponentsInChildren<HangarReference>();
    }
}
