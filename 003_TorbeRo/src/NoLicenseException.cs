/// <summary>
/// No licence where one was looked for.
/// </summary>
public class NoLicenseException : LicenseException
{
    public NoLicenseException(string message)
        : base(message)
    {
    }
}
