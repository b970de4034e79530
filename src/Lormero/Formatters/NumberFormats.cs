/*
 * Formats integers with spaces between thousands groups, so 1234567 becomes "1 234 567", using a
 * writable clone of the invariant number format.
 */
using System.Globalization;

namespace Lormero.Formatters
{
    public static class NumberFormats
    {
        public static readonly NumberFormatInfo SpacedThousandFormat;

        static NumberFormats()
        {
            SpacedThousandFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            SpacedThousandFormat.NumberGroupSeparator = " ";
        }

        public static string ToSpacedThousandString(this int value)
        {
            return value.ToString("#,0", SpacedThousandFormat);
        }
    }
}
