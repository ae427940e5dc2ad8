namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A plan that brings stored data back.
    /// </summary>
    public class BaseRestorePlan : BasePlan
    {
        public DeletePlan DeletePlan { get; set; }
        public string EncryptionPassword { get; set; }

        /// <summary>
        /// Restoring one's own data needs no licence.
        /// </summary>
        public override bool IsPlanCanBeRunnedWithoutLicense
        {
            get { return true; }
        }
    }
}
