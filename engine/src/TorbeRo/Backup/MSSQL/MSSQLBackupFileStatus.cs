namespace TorbeRo.Backup.MSSQL
{
    /// <summary>
    /// Where a SQL Server backup file is: written locally and waiting for upload, uploaded, or lost (Failed).
    /// </summary>
    public enum MSSQLBackupFileStatus
    {
        WaintingForUploading,
        Uploaded,
        Failed
    }
}
