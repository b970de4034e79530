using System;

namespace Lormero.Formatters
{
    public static class TimeFormatter
    {
        public static string Format(double durationInSeconds)
        {
            return Format(TimeSpan.FromSeconds(durationInSeconds));
        }

        // If duration is less than an hour format will be "Mm SSs"
        // If duration is less than a day format will be "Hh MMm"
        // If duration is a day or more format will be "dd HHh"
        public static string Format(TimeSpan duration)
        {
            // Default under an hour, e.g. 5 minutes 7 seconds gives "5m 07s".
            string formatString = "{2}m {3:D2}s";
            // Each case shows two units only: 1 day 3 hours 20 minutes gives "1d 03h". Negative
            // durations fall through to the minutes format.
            if (duration.Days > 0)
            {
                // Don't worry about minutes at this point
                formatString = "{0}d {1:D2}h";
            }
            else if (duration.Hours > 0)
            {
                // Don't worry about days at this point
                formatString = "{1}h {2:D2}m";
            }
            
            // All four fields are always passed; each format picks its two by index.
            return string.Format(formatString, 
                duration.Days, 
                duration.Hours, 
                duration.Minutes, 
                duration.Seconds);
        }
    }
}
