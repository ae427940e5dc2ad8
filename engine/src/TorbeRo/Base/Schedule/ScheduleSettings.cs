using System;
using System.Collections.Generic;

namespace TorbeRo.Base.Schedule
{
    /// <summary>
    /// When a plan runs. Hour, Minutes and Seconds give the time of day of a repeating schedule;
    /// OnceDate the moment of a one-off run.
    /// </summary>
    public class ScheduleSettings
    {
        public bool Enabled { get; set; }
        public RecurType RecurType { get; set; }
        public int Hour { get; set; }
        public int Minutes { get; set; }
        public int Seconds { get; set; }
        public DateTime OnceDate { get; set; }
        public List<DayOfWeek> WeekDays { get; set; } = new List<DayOfWeek>();
        public DayOfWeek DayOfWeek { get; set; }
        public WeekNumber WeekNumber { get; set; }
        public int DayOfMonth { get; set; }

        /// <summary>
        /// How long a run may go on before the schedule stops it (zero: no limit).
        /// </summary>
        public System.TimeSpan StopAfter { get; set; }

        public override string ToString()
        {
            string time = string.Format("{0:00}:{1:00}", Hour, Minutes);
            switch (RecurType)
            {
                case RecurType.Once:
                    return "once at " + OnceDate;
                case RecurType.Daily:
                    return "daily at " + time;
                case RecurType.Weekly:
                    return "weekly on " + string.Join(", ", WeekDays) + " at " + time;
                case RecurType.Monthly:
                    return "monthly on the " + WeekNumber + " " + DayOfWeek + " at " + time;
                case RecurType.DayOfMonth:
                    return "monthly on day " + DayOfMonth + " at " + time;
                default:
                    return RecurType.ToString().ToLowerInvariant();
            }
        }
    }
}
