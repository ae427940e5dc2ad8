/*
 * Builds the wizard for creating a PostgreSQL backup plan. The constructor adds the steps in
 * display order and loads each one from the plan. Connection-dependent parts are set up in
 * SetConnection, which runs at once when the destination cannot be chosen. When the summary page
 * is shown, its text is assembled from each step's summary. When that page is committed, the
 * values are copied back into the same plan object and the plan is saved.
 */
using System;
using System.ComponentModel;
using System.Text;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Console.Wizard.CreateBackupPlan;
using TorbeRo.Backup.Console.Wizard.BackupDatabase;
using TorbeRo.Backup.Console.Properties;

public class PostgreSqlPlanWizard : PlanWizardBase
{
	/// <summary>
	/// Kept as fields because OnSummaryShown and OnSummaryCommitting read these steps back after
	/// the user has edited them.
	/// </summary>
	private readonly PlanNameStep planNameStep;
	private readonly BackupOptionsStep backupOptionsStep;
	private readonly Schedule scheduleStep;
	private readonly ScheduleFullBackup scheduleFullBackupStep;
	private readonly PrePostActions prePostActionsStep;
	private readonly Summary summaryStep;
	private readonly BackupPostgreSQLPlan plan;

	public PostgreSqlPlanWizard(BackupPostgreSQLPlan plan)
	{
		this.plan = plan;
		// A new plan, recognised by its empty name, gets a one-time run two hours ahead, rounded
		// down to the hour. At 14:37 that gives 16:00. Plans being edited keep their own date.
		DateTime onceDate = DateTime.Now.AddHours(2);
		onceDate = new DateTime(onceDate.Year, onceDate.Month, onceDate.Day, onceDate.Hour, 0, 0);
		if (string.IsNullOrEmpty(plan.Name))
		{
			plan.Schedule.OnceDate = onceDate;
		}

		WizardForm.Text = Resources.strCreateBackupPostgreSQLPlan;
		WelcomeStep.Title = Resources.strBackupPostgreSQLWizardTitle;
		WelcomeStep.Description = Resources.strBackupPostgreSQLWizardDescription;
		WizardForm.AddStep(WelcomeStep);

		AddDestinationStep();

		planNameStep = new PlanNameStep();
		planNameStep.PlanNameFormatString = Resources.strBackupExchangePlanName;
		planNameStep.AllowAwsImportExport = false;
		planNameStep.SavePlanInCloud = plan.SavePlanInCloud;
		if (!string.IsNullOrEmpty(plan.Name))
		{
			planNameStep.PlanName = plan.Name;
		}
		WizardForm.AddStep(planNameStep);

		backupOptionsStep = new BackupOptionsStep();
		backupOptionsStep.SetCompression(plan.UseCompression);
		backupOptionsStep.SetEncryptionEnabled(plan.UseEncryption);
		// Algorithm, key size and password are loaded only for plans that already use encryption;
		// otherwise the control keeps its own values.
		if (plan.UseEncryption)
		{
			backupOptionsStep.SetEncryptionAlgorithm(plan.EncryptionAlgorithm);
			backupOptionsStep.SetEncryptionKeySize(plan.EncryptionKeySize);
			backupOptionsStep.SetEncryptionPassword(plan.EncryptionPassword);
		}
		backupOptionsStep.SetRrsEnabled(plan.UseRRS);
		backupOptionsStep.SetSseOptions(plan.UseServerSideEncryption, plan.SSEKMSKeyID);
		WizardForm.AddStep(backupOptionsStep);

		PurgeStep = new Purge();
		PurgeStep.ShowDeleteFilesOption = false;
		PurgeStep.ShowDelayPurge = false;
		PurgeStep.UseDefaults = plan.RetentionUseDefaultSettings;
		PurgeStep.DeleteSettings = plan;
		WizardForm.AddStep(PurgeStep);

		scheduleStep = new Schedule();
		scheduleStep.ScheduleObject = plan.Schedule;
		scheduleStep.ForceMissed = plan.ForceMissedSchedule;
		scheduleStep.InstantBackupVisible = false;
		WizardForm.AddStep(scheduleStep);

		scheduleFullBackupStep = new ScheduleFullBackup();
		scheduleFullBackupStep.Schedule = plan.ForceFullSchedule;
		scheduleFullBackupStep.UseDiffSizeCondition = plan.ForceFullApplyDiffSizeCondition;
		scheduleFullBackupStep.DiffSizeCondition = plan.ForceFullDiffSizeCondition;
		WizardForm.AddStep(scheduleFullBackupStep);

		prePostActionsStep = new PrePostActions();
		prePostActionsStep.Actions = plan.Actions;
		WizardForm.AddStep(prePostActionsStep);

		NotificationStep = new DatabaseBackupNotificationStep();
		NotificationStep.NotificationSettings = (GlobalNotificationSettings)EngineSettings.Instance.NotificationSettings.Clone();
		NotificationStep.NotificationObject = plan.Notification;
		NotificationStep.IsGenerateDetailedReportVisible = false;
		NotificationStep.WindowsEventLogNotificationSettings = plan.WindowsEventLogNotification;
		WizardForm.AddStep(NotificationStep);

		summaryStep = new Summary();
		summaryStep.StepShown += OnSummaryShown;
		summaryStep.StepCommitting += OnSummaryCommitting;
		WizardForm.AddStep(summaryStep);

		FinishStep.Title = Resources.strBackupFinishTitle;
		FinishStep.Description = string.Empty;
		FinishStep.CheckBoxText = Resources.strRunBackupNow;
		FinishStep.StepCommitting += OnFinishStepCommitting;
		WizardForm.AddStep(FinishStep);

		// With a fixed destination the connection is already known, so the connection-dependent
		// steps are configured here; otherwise this constructor leaves them unconfigured.
		if (!FeatureFlags.IsDestinationSelectable())
		{
			SetConnection(GetConnection());
		}
	}

	protected override BasePlan GetPlan()
	{
		return plan;
	}

	/// <summary>
	/// Sealed so subclasses cannot change it, and a null connection leaves the steps as they were.
	/// The full backup schedule step appears only for connections with advanced differential
	/// support. The options step is asked for encryption, compression, RRS and SSE, but not
	/// filename encryption.
	/// </summary>
	protected sealed override void SetConnection(BaseConnection connection)
	{
		base.SetConnection(connection);
		if (connection != null)
		{
			scheduleFullBackupStep.ShowStep = connection.IsSupportAdvancedDifferential;
			backupOptionsStep.Configure(connection, true, false, true, true, true);
		}
	}

	private void OnSummaryShown(object sender, EventArgs e)
	{
		// Sections are joined in page order. The destination part is added only when that step
		// exists, and purge only when it is shown. Pre/post actions are added only when shown and
		// non-empty, without a trailing line break.
		StringBuilder summary = new StringBuilder();
		summary.AppendLine(planNameStep.SummaryText);
		summary.AppendLine();
		if (selectDestinationStep != null)
		{
			summary.AppendLine(selectDestinationStep.SummaryText);
		}
		summary.AppendLine(backupOptionsStep.SummaryText);
		if (PurgeStep.ShowStep)
		{
			summary.AppendLine(PurgeStep.SummaryText);
			summary.AppendLine();
		}
		summary.AppendLine(Resources.strSummaryScheduleBackupDatabase);
		summary.AppendLine(scheduleStep.SummaryText);
		summary.AppendLine(scheduleFullBackupStep.SummaryText);
		if (prePostActionsStep.ShowStep && !string.IsNullOrEmpty(prePostActionsStep.SummaryText))
		{
			summary.Append(prePostActionsStep.SummaryText);
		}
		summary.AppendLine(NotificationStep.SummaryText);
		summaryStep.SummaryText = summary.ToString();
	}

	private void OnSummaryCommitting(CancelEventArgs e)
	{
		// Checked before any field is written, so a refused edit leaves the plan unchanged and the
		// exception stops the commit.
		if (!TorbeRo.Backup.Product.Resources.AllowBackupPlanEdit)
		{
			throw new Exception(string.Format(Resources.errorBackupIsNowAllowed, TorbeRo.Backup.Product.Resources.ProductPublisher, EngineSettings.SupportEmail));
		}

		// GetConnection must return a connection at this point, because its ID links the plan to
		// the chosen account.
		plan.ConnectionID = GetConnection().ID;
		plan.Name = planNameStep.PlanName;
		plan.SavePlanInCloud = planNameStep.SavePlanInCloud;

		// A hidden options page turns off compression, encryption and RRS. Encryption details are
		// overwritten only while encryption stays on, so turning it off keeps the earlier
		// algorithm, key size and password in the plan.
		if (!backupOptionsStep.ShowStep)
		{
			plan.UseCompression = false;
			plan.UseEncryption = false;
			plan.UseRRS = false;
		}
		else
		{
			plan.UseCompression = backupOptionsStep.IsCompressionEnabled();
			plan.UseEncryption = backupOptionsStep.IsEncryptionEnabled();
			if (plan.UseEncryption)
			{
				plan.EncryptionAlgorithm = backupOptionsStep.GetEncryptionAlgorithm();
				plan.EncryptionKeySize = backupOptionsStep.GetEncryptionKeySize();
				plan.EncryptionPassword = backupOptionsStep.GetEncryptionPassword();
			}
			plan.UseRRS = backupOptionsStep.IsRrsEnabled();
			plan.UseServerSideEncryption = backupOptionsStep.IsSseEnabled();
			plan.SSEKMSKeyID = backupOptionsStep.GetSseKmsKeyId();
		}

		PurgeStep.SaveDeleteSettings(plan);

		plan.Schedule = scheduleStep.ScheduleObject;
		plan.ForceMissedSchedule = scheduleStep.ForceMissed;

		// When the full backup step is hidden, only the schedule's Enabled flag is cleared and its
		// other settings stay untouched.
		if (scheduleFullBackupStep.ShowStep)
		{
			plan.ForceFullSchedule = scheduleFullBackupStep.Schedule;
			plan.ForceFullApplyDiffSizeCondition = scheduleFullBackupStep.UseDiffSizeCondition;
			plan.ForceFullDiffSizeCondition = scheduleFullBackupStep.DiffSizeCondition;
		}
		else
		{
			plan.ForceFullSchedule.Enabled = false;
		}

		// Actions are replaced only when the step is shown; otherwise the plan keeps its existing
		// list.
		if (prePostActionsStep.ShowStep)
		{
			plan.Actions = prePostActionsStep.Actions;
		}

		plan.Notification = NotificationStep.NotificationObject;
		plan.WindowsEventLogNotification = NotificationStep.WindowsEventLogNotificationSettings;

		// Saving comes last, after every field has been copied from the steps.
		PlanManager.SavePlan(plan);
	}
}
