using TorbeRo.Backup.Engine;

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

    /// <summary>
    /// Readies the engine for the thread that calls it.
    /// </summary>
    public static void EnsureInitialized()
    {
        System.GC.KeepAlive(EngineSettings.Instance);
    }

    // The Glacier folder tree's name for it.
    public static void Check()
    {
        EnsureInitialized();
    }
}
