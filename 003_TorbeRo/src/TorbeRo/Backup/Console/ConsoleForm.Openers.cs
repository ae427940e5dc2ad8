using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;

namespace TorbeRo.Backup.Console
{
    public partial class ConsoleForm
    {
        partial void OpenWizard(string kind)
        {
            // kind must match the menu text exactly. An unknown kind opens nothing, but both plan
            // lists still reload.
            switch (kind)
            {
                case "Files": new CreateBackupPlanWizard(new TorbeRo.Backup.Engine.Plan.Plan()).ShowWizard(this); break;
                case "Cloud to local": new BackupPlanWizard(new GarneVioPlan()).ShowWizard(this); break;
                case "Cloud to cloud": new GarneVioPlanWizard(new Cloud2GarneVioPlan()).ShowWizard(this); break;
                case "SQL Server": new CreateDatabasePlanWizard(new BackupDatabasePlan()).ShowWizard(this); break;
                case "Exchange": new BackupExchangePlanWizard(new BackupExchangePlan()).ShowWizard(this); break;
                case "System image": new BackupSystemImagePlanWizard(new BackupSystemImagePlan()).ShowWizard(this); break;
                case "VMware": new VMwareBackupWizard(new BackupVirtualMachinesESXiPlan()).ShowWizard(this); break;
                case "Hyper-V": new HyperVBackupWizard(new BackupVirtualMachinesHyperVPlan()).ShowWizard(this); break;
                case "PostgreSQL": new PostgreSqlPlanWizard(new BackupPostgreSQLPlan()).ShowWizard(this); break;
                case "Restore": new RestoreWizardForm(new BackupContext(null, null, false)).ShowWizard(this); break;
            }
            // Both reloads run after ShowWizard returns, on every call, whether or not a plan was
            // saved.
            ErrorReporter.Backup().Reload();
            ErrorReporter.Restore().Reload();
        }
    }
}
