/// <summary>
/// Start-up work of the console.
/// </summary>
public static class Initializer
{
    /// <summary>
    /// Sets up .NET Remoting to the backup service (HostEnvironment).
    /// </summary>
    public static void ConfigureRemoting()
    {
        HostEnvironment.GetInstance();
    }
}
