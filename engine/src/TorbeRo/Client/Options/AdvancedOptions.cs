namespace TorbeRo.Client.Options
{
    /// <summary>
    /// The advanced options of the engine's process.
    /// </summary>
    public class AdvancedOptions
    {
        public string DecryptionPassword { get; set; }
        public bool UseSynchronousTransferForFiles { get; set; }
    }
}
