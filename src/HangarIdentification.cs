/*
 * Value-type id for a hangar, made of a non-negative planet number and hangar number and written
 * as P, then the planet, then H, then the hangar, for example P1H2. Both constructors reject
 * malformed text or negative numbers with a FormatException. Equality, hashing and ordering use
 * only the two numbers, ordering by planet first.
 */
using System;
using UnityEngine;
using Object = System.Object;

[Serializable]
public struct HangarIdentification : IEquatable<HangarIdentification>, IComparable<HangarIdentification>
{
    private const char PlanetIdentificator = 'P';
    private const char HangarIdentificator = 'H';
    [SerializeField]
    private int planet;
    [SerializeField]
    private int hangar;


    public HangarIdentification(string identification)
    {
        if (!Validate(identification))
        {
            throw new FormatException($"Invalid identification format. {identification}");
        }

        // For "P3H12", splitting on 'H' gives "P3" and "12", so hangar is 12; splitting "P3" on
        // 'P' then gives "" and "3", so planet is 3.
        string[] split = identification.Split(HangarIdentificator);
        
        // Text such as "P3H" leaves an empty hangar part, which fails to parse and throws.
        if (!Int32.TryParse(split[1], out hangar))
        {
            throw new FormatException($"Invalid identification format. {identification}");
        }

        split = split[0].Split(PlanetIdentificator);

        // For "PH1" the planet part is empty and throws here; a minus sign parses, so "P-1H0"
        // passes this step and is refused by the range check below.
        if (!Int32.TryParse(split[1], out planet))
        {
            throw new FormatException($"Invalid identification format. {identification}");
        }

        if (!Validate(planet, hangar))
        {
            throw new FormatException($"Invalid identification format. {identification}");
        }
    }

    public HangarIdentification(int planet, int hangar)
    {
        if (!Validate(planet, hangar))
        {
            throw new FormatException($"Invalid identification format. {PlanetIdentificator}{planet}{HangarIdentificator}{hangar}");
        }
        this.planet = planet;
        this.hangar = hangar;
    }

    public int Planet => planet;
    public int Hangar => hangar;

    /// <summary>
    /// Returns a new P0H0 value on each read; ApplicationModel and GlobalCurrency use it as their
    /// starting hangar and planet.
    /// </summary>
    public static HangarIdentification FirstHangar => new HangarIdentification(0, 0);

    public override int GetHashCode()
    {
        // Mixes in planet and then hangar with fixed multipliers, so equal ids hash alike; the
        // multiplications wrap on overflow in the default unchecked context of C#.
        int hashCode = 1474027755;
        hashCode = hashCode * -1521134295 + planet.GetHashCode();
        hashCode = hashCode * -1521134295 + hangar.GetHashCode();
        return hashCode;
    }

    public override string ToString()
    {
        return $"{PlanetIdentificator}{Planet}{HangarIdentificator}{Hangar}";
    }

    public override bool Equals(object obj)
    {
        if (!(obj is HangarIdentification))
        {
            return false;
        }
        return this == (HangarIdentification)obj;
    }

    public bool Equals(HangarIdentification other)
    {
        return this == other;
    }

    public static bool operator ==(HangarIdentification h1, HangarIdentification h2)
    {
        return h1.planet == h2.planet && h1.hangar == h2.hangar;
    }

    public static bool operator !=(HangarIdentification h1, HangarIdentification h2)
    {
        return h1.planet != h2.planet || h1.hangar != h2.hangar;
    }

    public static bool operator >(HangarIdentification h1, HangarIdentification h2)
    {
        return h1.CompareTo(h2) > 0;
    }

    public static bool operator >=(HangarIdentification h1, HangarIdentification h2)
    {
        return h1.CompareTo(h2) >= 0;
    }

    public static bool operator <(HangarIdentification h1, HangarIdentification h2)
    {
        return h1.CompareTo(h2) < 0;
    }

    public static bool operator <=(HangarIdentification h1, HangarIdentification h2)
    {
        return h1.CompareTo(h2) <= 0;
    }

    public int CompareTo(HangarIdentification other)
    {
        // Planet decides first, so P0H9 sorts before P1H0; hangar only breaks ties.
        var planetCompare = planet.CompareTo(other.planet);
        if (planetCompare == 0)
        {
            return hangar.CompareTo(other.hangar);
        }
        return planetCompare;
    }

    private static bool Validate(string identification)
    {
        if (string.IsNullOrEmpty(identification))
        {
            return false;
        }

        // P must be the first character, while H may appear anywhere after it; the numeric parts
        // are checked by the constructor.
        if (identification.IndexOf(PlanetIdentificator) != 0)
        {
            return false;
        }

        if (!identification.Contains(HangarIdentificator.ToString()))
        {
            return false;
        }
        return true;
    }
    private static bool Validate(int planet, int hangar)
    {
        // Zero is allowed for both parts, and FirstHangar uses it.
        if (planet < 0 || hangar < 0)
        {
            return false;
        }

        return true;
    }
}
