using System;

namespace TorbeRo.Backup.Engine
{
    public static class DurationFormatter
    {
        /// <summary>
        /// "1 day 2 hours 3 minutes"; "0 minutes" for less than a minute.
        /// </summary>
        public static string Format(TimeSpan span)
        {
            // Seconds are dropped. Zero days or hours are left out, but minutes always appear: 1
            // day, 0 hours and 5 minutes gives "1 day 5 minutes".
            string text = string.Empty;
            if (span.Days > 0) { text += span.Days + (span.Days == 1 ? " day " : " days "); }
            if (span.Hours > 0) { text += span.Hours + (span.Hours == 1 ? " hour " : " hours "); }
            text += span.Minutes + (span.Minutes == 1 ? " minute" : " minutes");
            return text;
        }

        public static string GetTimeSpanInDaysHoursMinutes(TimeSpan span) { return Format(span); }
    }
}
