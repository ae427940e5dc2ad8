/// <summary>
/// A licence made for another product.
/// </summary>
public class WrongProductException : LicenseException
{
    public WrongProductException(string message)
        : base(message)
    {
    }
}
