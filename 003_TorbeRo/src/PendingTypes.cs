using System.Windows.Forms;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Backup.Engine.Plan.VM;

// Placeholders, so that the main window compiles before these first-commit classes do: each one goes when its
// own file (the edit wizards)
// leaves the exclusion list. They open nothing and name no storage.
public class EditBackupExchangePlanWizard : PlanWizardBase { public EditBackupExchangePlanWizard(BackupExchangePlan p) { } }
public class EditPostgreSqlPlanWizard : PlanWizardBase { public EditPostgreSqlPlanWizard(BackupPostgreSQLPlan p) { } }
public class EditBackupSystemImagePlanWizard : PlanWizardBase { public EditBackupSystemImagePlanWizard(BackupSystemImagePlan p) { } }
public class DatabasePlanDialog : PlanWizardBase { public DatabasePlanDialog(BackupDatabasePlan p) { } }
public class EditBackupWizard2 : PlanWizardBase { public EditBackupWizard2(GarneVioPlan p) { } }
public class EditGarneVioPlanWizard : PlanWizardBase { public EditGarneVioPlanWizard(Cloud2GarneVioPlan p) { } }
public class EditVMwareBackupPlanWizard : PlanWizardBase { public EditVMwareBackupPlanWizard(BackupVirtualMachinesESXiPlan p) { } }
public class EditHyperVBackupWizard : PlanWizardBase { public EditHyperVBackupWizard(BackupVirtualMachinesHyperVPlan p) { } }
