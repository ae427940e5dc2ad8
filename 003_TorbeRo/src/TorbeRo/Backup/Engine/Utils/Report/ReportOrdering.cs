namespace TorbeRo.Backup.Engine.Utils.Report
{
    /// <summary>
    /// The order of a history report. A new key starts descending.
    /// </summary>
    public class ReportOrdering
    {
        private SortKey m_key;

        public SortDirection Direction { get; set; }

        public SortKey GetSortKey()
        {
            return m_key;
        }

        public void SetSortKey(SortKey key)
        {
            m_key = key;
            Direction = SortDirection.Descending;
        }

        public void Reverse()
        {
            Direction = Direction == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
        }
    }
}
