using System;
using System.Collections.Generic;

namespace TorbeRo.Base.Schedule
{
    /// <summary>
    /// Bandwidth limits that hold on the chosen weekdays between two times of day (a finish before
    /// the start runs past midnight).
    /// </summary>
    public class BandwidthSchedule
    {
        private List<DayOfWeek> weekDays = new List<DayOfWeek>();

        public DateTime DayStartTime { get; set; } = DateTime.Today.AddHours(9);
        public DateTime DayFinishTime { get; set; } = DateTime.Today.AddHours(18);
        public BandwidthSettings Bandwidth { get; set; } = new BandwidthSettings();

        /// <summary>
        /// A copy each way, so the caller's list and this schedule never share their days (Days in the settings file).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<DayOfWeek> WeekDays
        {
            get { return new List<DayOfWeek>(weekDays); }
            set { weekDays = new List<DayOfWeek>(value); }
        }

        public DayOfWeek[] Days
        {
            get { return weekDays.ToArray(); }
            set { weekDays = new List<DayOfWeek>(value); }
        }

        /// <summary>
        /// Working days, 9:00 to 18:00, cloud transfers limited to 1000 KB/s.
        /// </summary>
        public static BandwidthSchedule CreateDefault()
        {
            BandwidthSchedule schedule = new BandwidthSchedule();
            schedule.weekDays.AddRange(new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday });
            schedule.Bandwidth.BandwidthLimitEnabled = true;
            schedule.Bandwidth.BandwidthLimit = 1000;
            schedule.Bandwidth.BandwidthLocalLimit = 1000;
            return schedule;
        }

        public bool IsActive(DateTime time)
        {
            TimeSpan now = time.TimeOfDay, start = DayStartTime.TimeOfDay, finish = DayFinishTime.TimeOfDay;
            bool inTime = start <= finish ? now >= start && now < finish : now >= start || now < finish;
            return inTime && weekDays.Contains(start <= finish || now >= start ? time.DayOfWeek : time.AddDays(-1).DayOfWeek);
        }

        public override string ToString()
        {
            List<string> days = weekDays.ConvertAll(d => d.ToString().Substring(0, 3));
            return string.Format("{0} {1:HH:mm}-{2:HH:mm}: cloud {3}, local {4}", string.Join(", ", days), DayStartTime, DayFinishTime,
                Bandwidth.BandwidthLimitEnabled ? Bandwidth.BandwidthLimit + " KB/s" : "unlimited",
                Bandwidth.BandwidthLocalLimitEnabled ? Bandwidth.BandwidthLocalLimit + " KB/s" : "unlimited");
        }
    }
}
