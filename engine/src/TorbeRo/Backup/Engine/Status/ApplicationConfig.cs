using TorbeRo.Client.Options;

namespace TorbeRo.Backup.Engine.Status
{
    /// <summary>
    /// The configuration of the engine's process.
    /// </summary>
    public class ApplicationConfig
    {
        /// <summary>
        /// Created once with the type; GetInstance always returns this object.
        /// </summary>
        private static readonly ApplicationConfig instance = new ApplicationConfig();

        public AdvancedOptions AdvancedOptions { get; } = new AdvancedOptions();

        public static ApplicationConfig GetInstance() { return instance; }

        /// <summary>
        /// Returns this same object, not a copy.
        /// </summary>
        public ApplicationConfig GetEngineSettings() { return this; }
    }
}
