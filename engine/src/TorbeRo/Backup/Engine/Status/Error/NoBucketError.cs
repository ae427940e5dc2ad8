namespace TorbeRo.Backup.Engine.Status.Error
{
	/// <summary>
	/// The storage account's bucket does not exist.
	/// </summary>
	public class NoBucketError : BaseError
	{
		public NoBucketError()
		{
		}

		public NoBucketError(string message) : base(message)
		{
		}
	}
}
