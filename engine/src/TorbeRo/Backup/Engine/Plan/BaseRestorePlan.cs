namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A plan that brings stored data back.
    /// </summary>
    public class BaseRestorePlan : BasePlan
    {
        public DeletePlan DeletePlan { get; set; }
        public string EncryptionPassword { get; set; }
        public RestorePlanType RestorePlanType { get; set; }
        public RestoreType RestoreType { get; set; }
        public System.DateTime PointInTime { get; set; }
        public string RestoreSourcePrefix { get; set; }
        public bool LimitRestore { get; set; }
        public int PeakRetrievalRateLimit { get; set; }
        public bool SavePlanInCloud { get; set; }

        /// <summary>
        /// Restoring one's own data needs no licence.
        /// </summary>
        public override bool IsPlanCanBeRunnedWithoutLicense
        {
            get { return true; }
        }
    }
}
