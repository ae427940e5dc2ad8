using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Tests.Runner;

namespace TorbeRo.Tests.Console
{
    /// <summary>
    /// Runs a plan a wizard saved, read back as Main reads it, through the engine Main builds for it: a backup plan
    /// from behind the licence check as tests/Runner do, a restore plan through Run2 whole.
    /// </summary>
    internal static class SavedPlanRun
    {
        /// <summary>
        /// Points the host settings at the current folder, then reads the plan back by its ID, so
        /// only what was saved reaches the engine.
        /// </summary>
        private static BasePlan Read(BasePlan saved)
        {
            TorbeRo.Stubs.StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);
            return LicenseLimits.ReadPlanByID(saved.ID.ToString());
        }

        public static ExecutionStatus Backup(BasePlan saved)
        {
            BasePlan plan = Read(saved);
            TorbeRo.Backup.Engine.Status.Error.BaseError error;
            // Each kind is checked in turn. Anything unmatched is taken as a files Plan, and the
            // cast throws if it is not one.
            if (plan is BaseGarneVioPlan)
                return new CopyPlanTests.BehindGate((BaseGarneVioPlan)plan).Run();
            if (plan is BackupVirtualMachinesHyperVPlan)
                return new VmAndImageTests.HyperV((BackupVirtualMachinesHyperVPlan)plan).RunBehindGate(out error);
            if (plan is BackupDatabasePlan)
                return new DatabaseJobsTests.Sql((BackupDatabasePlan)plan, BackupType.Full).Run().Mode;
            if (plan is BackupPostgreSQLPlan)
                return new DatabaseJobsTests.Postgre((BackupPostgreSQLPlan)plan).Run().Mode;
            if (plan is TorbeRo.Backup.Engine.Plan.Exchange.BackupExchangePlan)
                return new DatabaseJobsTests.Exchange((TorbeRo.Backup.Engine.Plan.Exchange.BackupExchangePlan)plan).Run().Mode;
            if (plan is BackupSystemImagePlan)
                return new VmAndImageTests.Image((BackupSystemImagePlan)plan).RunBehindGate(out error);
            return new FileBackupTests.BehindGate((Plan)plan).Run();
        }

        public static bool Restore(BasePlan saved)
        {
            BasePlan plan = Read(saved);
            // A RestorePlan and an ESXi restore plan get their own runners. Any other plan must
            // implement IRestoreDatabasePlan, or the cast throws. The runner is disposed after
            // Run2 returns.
            using (PlanRunner task = plan is RestorePlan ? new RestoreTask((RestorePlan)plan) : plan is RestoreVirtualMachinesESXiPlan
                ? (PlanRunner)new RestoreVirtualMachinesESXi((RestoreVirtualMachinesESXiPlan)plan) : new RestoreDatabase((IRestoreDatabasePlan)plan))
            {
                return task.Run2();
            }
        }
    }
}
