namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// Plain data carried in every notification through BackupNotificationBase.
    /// </summary>
    public class CostEstimatesInfo
    {
        public long CurrentDataSize { get; set; }
        public double PriceGB { get; set; }
        public double ThresholdCost { get; set; }
        public bool UseThreshold { get; set; }
    }
}
