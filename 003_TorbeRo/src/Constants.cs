/// <summary>
/// Shared constants of the console.
/// </summary>
public static class Constants
{
    public const char SpaceChar = ' ';
}
