namespace TorbeRo.Backup.Engine.Status.Error
{
	/// <summary>
	/// An error that ended or spoiled a run.
	/// </summary>
	public class GeneralError : BaseError
	{
		public GeneralError()
		{
		}

		public GeneralError(string message) : base(message)
		{
		}
	}
}
