namespace TorbeRo.Backup.Engine.Status.Error
{
	/// <summary>
	/// Files failed to restore.
	/// </summary>
	public class RestoreError : BaseError
	{
		public RestoreError()
		{
		}

		public RestoreError(string message) : base(message)
		{
		}
	}
}
