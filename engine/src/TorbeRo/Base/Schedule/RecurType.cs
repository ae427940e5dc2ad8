namespace TorbeRo.Base.Schedule
{
    /// <summary>
    /// How a schedule repeats. MonthDayOfWeek and MonthDate are other names of Monthly (a weekday
    /// of a given week) and DayOfMonth.
    /// </summary>
    public enum RecurType
    {
        Once,
        Daily,
        Weekly,
        Monthly,
        DayOfMonth,
        Continuous,
        Continuously = Continuous,
        _Immediate,
        MonthDayOfWeek = Monthly,
        MonthDate = DayOfMonth,
        Realtime = Continuous,
        // The wizards: a schedule not set up yet, and one that runs after another plan.
        Unknown,
        AfterBackup
    }
}
