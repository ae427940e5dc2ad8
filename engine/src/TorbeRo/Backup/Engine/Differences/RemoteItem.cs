namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// One part of a multipart upload: where it starts in the file, its length, whether it holds a changed page.
    /// </summary>
    public class RemoteItem : IChangedItemFilter
    {
        public long Offset { get; set; }
        public long Length { get; set; }
        public bool IsChanged { get; set; }
    }
}
