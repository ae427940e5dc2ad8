/// <summary>
/// Shared constants of the console.
/// </summary>
public static class Constants
{
    public const char SpaceChar = ' ';

    /// <summary>
    /// The display member of lists whose items show their own text (ToString).
    /// </summary>
    public const string PropertyName = "";
}
