/*
 * Swaps the material on every assigned renderer between an undiscovered look and the default one,
 * keyed to a serialized planet id that the universe view matches planets on.
 */
using UnityEngine;

public class PlanetMaterialHandler : MonoBehaviour
{
    [SerializeField] private int planetId;
    [SerializeField] private Material defaultMaterial;
    [SerializeField] private Material undiscoveredMaterial;
    [SerializeField] private MeshRenderer[] targetRenderers;

    public int PlanetId => planetId;

    public void SetLocked(bool locked)
    {
        foreach(var renderer in targetRenderers)
        {
            renderer.material = locked ? undiscoveredMaterial : defaultMaterial;
        }
    }
}
