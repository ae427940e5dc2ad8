using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Engine.Status
{
    /// <summary>
    /// The configuration of the engine's process.
    /// </summary>
    public class ApplicationConfig
    {
        private static readonly ApplicationConfig instance = new ApplicationConfig();

        public AdvancedOptions AdvancedOptions { get; } = new AdvancedOptions();

        public static ApplicationConfig A() { return instance; }

        public static ApplicationConfig GetInstance() { return A(); }

        public ApplicationConfig a() { return this; }

        public ApplicationConfig GetEngineSettings() { return a(); }
    }
}
