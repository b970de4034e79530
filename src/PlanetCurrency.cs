/*
 * Serializable pair linking a planet index to a Number amount. Its fields are set only by the
 * constructor or by serialization.
 */
using Lormero;
using UnityEngine;

[System.Serializable]
public class PlanetCurrency
{
    [SerializeField]
    private int planet;
    public int Planet => planet;

    [SerializeField]
    private Number currency;
    public Number Currency => currency;

    public PlanetCurrency(int planet, Number currency)
    {
        this.planet = planet;
        this.currency = currency;
    }
}
