namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// The import job of a plan that sends its data on a device, and the device's folder.
    /// </summary>
    public class ImportSettings
    {
        public string JobID { get; set; }
        public string DevicePath { get; set; }
        public string DeviceID { get; set; }
    }
}
