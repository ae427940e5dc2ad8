using System.Xml.Serialization;

namespace TorbeRo.Backup.Engine.Status.Error
{
	/// <summary>
	/// The error a plan run ended with, saved in the plan status (hence the parameterless
	/// constructors and the included kinds).
	/// </summary>
	[XmlInclude(typeof(GeneralError))]
	[XmlInclude(typeof(ExpectedError))]
	[XmlInclude(typeof(LicenseError))]
	[XmlInclude(typeof(AccountNotDefinedError))]
	[XmlInclude(typeof(ImportError))]
	[XmlInclude(typeof(NoBucketError))]
	[XmlInclude(typeof(RestoreError))]
	[XmlInclude(typeof(RestoreErrorInvalidPassword))]
	public class BaseError
	{
		public BaseError()
		{
		}

		public BaseError(string message)
		{
			Message = message;
		}

		public string Message { get; set; }

		public override string ToString()
		{
			return Message;
		}
	}
}
