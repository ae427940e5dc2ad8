namespace TorbeRo.Backup.Engine.Status.Error
{
	/// <summary>
	/// The run was refused by the licence check; Expired tells an expired licence from a missing one.
	/// </summary>
	public class LicenseError : BaseError
	{
		public LicenseError()
		{
		}

		public LicenseError(string message) : base(message)
		{
		}

		public bool Expired { get; set; }
	}
}
