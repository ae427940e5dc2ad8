namespace TorbeRo.Backup.Engine.Status.Error
{
	/// <summary>
	/// The plan's storage account does not exist.
	/// </summary>
	public class AccountNotDefinedError : BaseError
	{
		public AccountNotDefinedError() : base("The plan's storage account is not defined.")
		{
		}
	}
}
