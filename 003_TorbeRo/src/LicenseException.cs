using System;

/// <summary>
/// A licence that cannot be read or is not valid.
/// </summary>
public class LicenseException : Exception
{
    public LicenseException(string message)
        : base(message)
    {
    }
}
