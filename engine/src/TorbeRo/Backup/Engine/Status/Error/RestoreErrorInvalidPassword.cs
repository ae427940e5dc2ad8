namespace TorbeRo.Backup.Engine.Status.Error
{
	/// <summary>
	/// Files failed to restore because the decryption password is wrong.
	/// </summary>
	public class RestoreErrorInvalidPassword : RestoreError
	{
		public RestoreErrorInvalidPassword()
		{
		}

		public RestoreErrorInvalidPassword(string message) : base(message)
		{
		}
	}
}
