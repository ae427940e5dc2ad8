namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// A changed page of a file (pages are counted from 0 in steps of the page size).
    /// </summary>
    public class PageDifference
    {
        public PageDifference(uint pageIndex)
        {
            PageIndex = pageIndex;
        }

        public uint PageIndex { get; private set; }
    }
}
