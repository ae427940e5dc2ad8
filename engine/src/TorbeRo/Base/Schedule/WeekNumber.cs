namespace TorbeRo.Base.Schedule
{
    /// <summary>
    /// Which week of the month a monthly schedule runs in.
    /// </summary>
    public enum WeekNumber
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth,
        Last,
        Penultimate,
        ForthLast = Penultimate
    }
}
