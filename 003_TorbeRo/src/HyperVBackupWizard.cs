/*
 * Adapts the VMware plan wizard to Hyper-V plans. It skips the host step, so the host-step field
 * stays null. It swaps in a Hyper-V machine list that gets a fresh handle whenever that step
 * raises AfterSourceChanged.
 */
using System;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Console.Wizard.BackupDatabase;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Console.Wizard.VMWareBackup;
using TorbeRo.Backup.Console.Wizard.HyperVBackup;
using TorbeRo.Wizard;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Engine;


class HyperVBackupWizard:VMwareBackupWizard
{
    public HyperVBackupWizard(BackupVirtualMachinesHyperVPlan newPlan)
    {
        // VmPlan and PlanNameTemplate must be set before InitializeSteps, which reads both while
        // building the steps.
        VmPlan = newPlan;
        PlanNameTemplate = Resources.strBackupHyperVPlanName;
        InitializeSteps();
    }

    protected override void ShowWelcomeStep()
    {
        m_wizard.Text = Resources.strCreateHyperVBackupPlan;
        m_welcomeStep.Title = Resources.strBackupHyperVWizardTitle;
        m_welcomeStep.Description = Resources.strBackupHyperVWizardDescription;
        m_welcomeStep.Picture = Resources.hypervWizardWelcome;
        m_wizard.AddStep(m_welcomeStep);
    }

    protected override void CreateHostStep()
    {
        // do not add this step
    }

    protected override void CreateVirtualMachineStep()
    {
        VirtualMachineStep = new SelectHyperVMachine();
        // A non-empty name marks an existing plan, whose selection mode and machine names are
        // preloaded.
        if (!String.IsNullOrEmpty(VmPlan.Name))
        {
            VirtualMachineStep.VMSelectionType = VmPlan.VMBackupType;
            VirtualMachineStep.Databases = VmPlan.VirtualMachines;
        }
        VirtualMachineStep.AfterSourceChanged += new EventHandler(m_selectVirtualMachine_AfterSourceChanged);
        m_wizard.AddStep(VirtualMachineStep);
    }

    /// <summary>
    /// Assigning the new handle makes the step call FillItems with it. Unlike the VMware step, no
    /// BeforeMoveNext license check is attached here.
    /// </summary>
    private void m_selectVirtualMachine_AfterSourceChanged(object sender, System.EventArgs e)
    {
        ((SelectHyperVMachine)VirtualMachineStep).HyperVInstanceWrapper = new HyperVInstanceHandle();
    }
}
