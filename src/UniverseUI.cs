/*
 * Builds the universe map overlay: for each planet in the galaxy a canvas under the container, and
 * for each of the planet's hangar spots an instantiated HangarUI set up from it. A planet's 3D
 * material shows it as discovered once at least one of its hangars is unlocked. Close notifies
 * OnClose listeners, if any.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UniverseUI : MonoBehaviour
{
    [SerializeField] private HangarUI hangarPrefab = null;
    [SerializeField] private RectTransform hangarUIContainer = null;

    private List<HangarUI> hangars = new List<HangarUI>();

    public event Action OnClose;

    public void Close()
    {
        if (OnClose == null) return;
        OnClose();
    }

    public void CreateUI()
    {
        var visualPlanets = ApplicationSession.Instance.UniverseMap.GalaxyVisual.GetComponentsInChildren<PlanetMaterialHandler>();

        foreach (var planet in ApplicationSession.Instance.UniverseMap.Galaxy.Planets)
        {
            var planetUI = CreatePlanetCanvas(planet);

            var showPlanetDiscovered = false;
            foreach (var hangar in planet.Hangars)
            {
                var hangarUI = CreateHangarPrefab(planet, planetUI, hangar);
                    
                if (!hangarUI.IsLocked)
                    showPlanetDiscovered = true;
            }

            // make planet discovered
            var planetVisual = visualPlanets.Single(x => x.PlanetId == planet.PlanetId);
            // Single throws unless exactly one PlanetMaterialHandler in the galaxy visual carries
            // this planet's id.
            planetVisual.SetLocked(!showPlanetDiscovered);
        }
    }

    /// <summary>
    /// Create a canvas for a planet
    /// </summary>
    private Canvas CreatePlanetCanvas(Planet planet)
    {
        Canvas planetContainer = new GameObject(planet.name, typeof(Canvas), typeof(GraphicRaycaster)).GetComponent<Canvas>();
        // Passing false keeps the canvas's local transform rather than its world position when it
        // is reparented.
        planetContainer.transform.SetParent(hangarUIContainer.transform, false);

        return planetContainer;
    }

    private HangarUI CreateHangarPrefab(Planet planet, Canvas planetContainer, HangarReference hangarReference)
    {
        var hangarUI = Instantiate(hangarPrefab, planetContainer.transform);
        hangarUI.Setup(planet.PlanetId, hangarReference);
        hangars.Add(hangarUI);
        return hangarUI;
    }

    public float GetHangarHeight(HangarIdentification hangar)
    {
        // Each Single throws unless exactly one planet and one hangar match the id; the result is
        // the hangar spot's world height.
        var hangarReference = ApplicationSession.Instance.UniverseMap.Galaxy.Planets.Single(x => x.PlanetId == hangar.Planet).Hangars.Single(x => x.HangarId == hangar.Hangar);
        return hangarReference.transform.position.y;
    }
}
