using System;

namespace TorbeRo.Backup.Console.Controls.Schedule
{
    /// <summary>
    /// Provide data for ScheduleChanged event
    /// </summary>
    public class ScheduleChangedEventArgs: EventArgs
    {
        /// <summary>
        /// Changed schedule settings
        /// </summary>
        public TorbeRo.Base.Schedule.ScheduleSettings Schedule
        {
            get;
            // Set only in the constructor, so listeners cannot replace the settings they receive.
            private set;
        }

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleChangedEventArgs"/> class.
        /// </summary>
        /// <param name="schedule">Configured schedule settings.</param>
        public ScheduleChangedEventArgs(TorbeRo.Base.Schedule.ScheduleSettings schedule)
        {
            // Stored as given, with no null check.
            this.Schedule = schedule;
        }
        #endregion
    }
}
