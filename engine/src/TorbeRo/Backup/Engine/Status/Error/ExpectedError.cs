namespace TorbeRo.Backup.Engine.Status.Error
{
	/// <summary>
	/// An outcome the plan's settings lead to (a size limit, a schedule stop, missed backups).
	/// </summary>
	public class ExpectedError : BaseError
	{
		public ExpectedError()
		{
		}

		public ExpectedError(string message) : base(message)
		{
		}
	}
}
