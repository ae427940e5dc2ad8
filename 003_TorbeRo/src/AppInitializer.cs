using TorbeRo.Backup.Engine;

/// <summary>
/// Readies the engine for the console: the settings of the settings folder are loaded.
/// </summary>
public static class AppInitializer
{
    public static void Initialize(bool console)
    {
        EngineSettings.Instance.ToString();
    }
}
