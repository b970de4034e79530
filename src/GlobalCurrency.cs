/*
 * Serializable list of currency entries, one per planet, starting with the first hangar's planet
 * at zero. SetPlanetCurrency replaces a planet's entry in place or appends a new one, so entries
 * added only through it stay one per planet. GetPlanetCurrency reads the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lormero;
using UnityEngine;

[Serializable]
public class GlobalCurrency
{
    [SerializeField]
    private List<PlanetCurrency> hangars = new List<PlanetCurrency>()
    {
        new PlanetCurrency(HangarIdentification.FirstHangar.Planet,Number.Zero)
    };

    public GlobalCurrency() { }

    public GlobalCurrency(List<PlanetCurrency> hangars)
    {
        // Takes the given list itself, not a copy.
        this.hangars = hangars;
    }

    public void SetPlanetCurrency(int planet, Number currency)
    {
        int index = hangars.FindIndex(e => e.Planet == planet);
        if (index != -1)
        {
            hangars[index] = new PlanetCurrency(planet,currency);
            return;
        }
        hangars.Add(new PlanetCurrency(planet, currency));
    }

    /// <summary>
    /// Returns the planet's entry, and throws if the planet has none.
    /// </summary>
    public Number GetPlanetCurrency(int planet)
    {
        return hangars.First(e => e.Planet == planet).Currency;
    }
}
