/*
 * Static helpers for the Number type, which the code handles as a decimal part plus a power part:
 * integer powers, min and max, comparisons, and sums. AlmostEquals compares values after Truncate
 * cuts both to a count of significant digits, while Approximately and ApproximatelyZero test
 * against an absolute tolerance of Number(1, -4).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lormero;

public static class Mathn
{
    #region Constants

    private static readonly Number IsZeroTolerance = new Number(1, -4);

    public const int DefaultComparisonPrecision = 3;

    #endregion // Constants

    #region Operations

    #region Pow

    public static Number Pow(Number n1, int power)
    {
        Number result = Number.One;

        // Repeated multiplication; a power of zero or any negative power returns Number.One.
        for (int i = 0; i < power; ++i)
        {
            result *= n1;
        }

        return result;
    }

    #endregion // Pow

    #region Min

    public static Number Min(Number n1, Number n2)
    {
        return n1 < n2 ? n1 : n2;
    }

    public static Number Min(params Number[] values)
    {
        int numValues = values.Length;
        // An empty array yields Number.Zero instead of throwing; Max follows the same rule.
        if (numValues == 0)
        {
            return Number.Zero;
        }

        Number currentMin = values[0];

        for (int i = 1; i < numValues; ++i)
        {
            if (values[i] < currentMin)
            {
                currentMin = values[i];
            }
        }

        return currentMin;
    }

    #endregion // Min

    #region Max

    public static Number Max(Number n1, Number n2)
    {
        return n1 > n2 ? n1 : n2;
    }

    public static Number Max(params Number[] values)
    {
        int numValues = values.Length;
        if (numValues == 0)
        {
            return Number.Zero;
        }

        Number currentMax = values[0];

        for (int i = 1; i < numValues; ++i)
        {
            if (values[i] > currentMax)
            {
                currentMax = values[i];
            }
        }

        return currentMax;
    }

    #endregion // Max

    public static bool AlmostEquals(this Number n1, Number n2, int precision = DefaultComparisonPrecision)
    {
        return Truncate(n1, precision) == Truncate(n2, precision);
    }

    public static Number Truncate(Number n, int precision = DefaultComparisonPrecision)
    {
        if (n == Number.Zero)
        {
            return n;
        }

        // Counts the integer digits of DecimalValue, scales so that precision digits sit before
        // the point, cuts the rest with an int cast, then scales back. Example with precision 3:
        // 12.3456 has 2 digits, so it is multiplied by 10, cut to 123 and divided to 12.3, keeping
        // the power part. Zero returns early because Log10 of zero is negative infinity.
        int digitNumber = (int)System.Math.Log10(System.Math.Abs(n.DecimalValue)) + 1;
        double decimalPoints = System.Math.Pow(10, precision - digitNumber);

        return new Number((int)(n.DecimalValue * decimalPoints) / decimalPoints, n.PowerValue);
    }

    public static Number Abs(Number n)
    {
        return new Number(System.Math.Abs(n.DecimalValue), n.PowerValue);
    }

    public static bool Approximately(this Number n1, Number n2)
    {
        return Approximately(n1, n2, IsZeroTolerance);
    }

    public static bool Approximately(this Number n1, Number n2, Number tolerance)
    {
        return Abs(n1 - n2) < tolerance;
    }

    public static bool ApproximatelyZero(this Number n1)
    {
        // Both bounds are exclusive, so a value exactly equal to the tolerance does not count as
        // zero.
        return n1 < IsZeroTolerance && n1 > -IsZeroTolerance;
    }

    #endregion // Operations
    
    public static Number Sum<TSource>(this IEnumerable<TSource> numbers, Func<TSource, Number> selector)
    {
        // Projects each element to a Number and adds them with the overload below; an empty
        // sequence gives Number.Zero.
        return numbers.Select(selector).Sum();
    }

    public static Number Sum(this IEnumerable<Number> numbers)
    {
        Number sum = Number.Zero;
        foreach (var number in numbers)
        {
            sum += number;
        }

        return sum;
    }
}
