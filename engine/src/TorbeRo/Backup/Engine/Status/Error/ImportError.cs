namespace TorbeRo.Backup.Engine.Status.Error
{
	/// <summary>
	/// The import of the backup to a device failed.
	/// </summary>
	public class ImportError : BaseError
	{
		public ImportError()
		{
		}

		public ImportError(string message) : base(message)
		{
		}
	}
}
