using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Engine.Plan;

/// <summary>
/// The console started with arguments (or "/inputFile &lt;path&gt;"): the plan wizard for the files and folders
/// given, with no main window. The plan starts when "run now" is ticked on the wizard's last page.
/// </summary>
public class CreateBackupPlan : Form
{
    public string[] InputParameters { get; set; }

    public CreateBackupPlan()
    {
        ShowInTaskbar = false;
        FormBorderStyle = FormBorderStyle.None;
        Opacity = 0;
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        var plan = new Plan();
        foreach (string path in InputParameters ?? new string[0])
            plan.Items.Add(new PlanItem { Path = path });
        var wizard = new CreateBackupPlanWizard(plan);
        wizard.SetCloseOnFinish(true);
        if (wizard.ShowWizard(this) == DialogResult.OK && wizard.IsFinishChecked())
            plan.Start(false, false);
        Close();
    }
}
