/*
 * A wizard step that exposes the recurring schedules for full, differential and transaction-log
 * backups, each held by its own designer control. The step is valid only while the full-backup
 * checkbox is ticked, and that same checkbox enables or disables the other two controls.
 * SetScheduleSettings loads all three schedules. SummaryText builds one tab-indented line for the
 * full schedule and adds a line for each other schedule that is set and enabled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TorbeRo.Base.Schedule;
using TorbeRo.Backup.Console.Wizard.Base;

namespace TorbeRo.Backup.Console.Wizard.BackupDatabase
{
    [System.Reflection.Obfuscation(Exclude = true)]
	public partial class ScheduleAdvanced : WizardStep
    {
        /// <summary>
        /// These attributes keep the property out of the designer's generated code and out of the
        /// property grid.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            Browsable(false),
            Localizable(false)
        ]
        public ScheduleSettings Schedule
        {
            get
            {
                return fullRecurringControl.Schedule;
            }
            private set
            {
                // A null full schedule is ignored, so the control keeps its current schedule. The
                // diff and tlog setters below pass null straight through.
                if (value == null)
                    return;

                fullRecurringControl.Schedule = value;
            }
        }

        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            Browsable(false),
            Localizable(false)
        ]
        public ScheduleSettings ScheduleDiff
        {
            get
            {
                return diffRecurringControl.Schedule;
            }
            private set
            {
                diffRecurringControl.Schedule = value;
            }
        }

        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            Browsable(false),
            Localizable(false)
        ]
        public ScheduleSettings ScheduleTLog
        {
            get { return tlogRecurringControl.Schedule; }
            private set { tlogRecurringControl.Schedule = value; }
        }

        public override bool IsValid
        {
            get
            {
                // The full-backup checkbox alone decides validity. The differential and
                // transaction-log checkboxes play no part.
                return fullRecurringControl.CheckBoxChecked;
            }
        }

        public ScheduleAdvanced()
        {
            InitializeComponent();

            // Runs the handler once so the diff and tlog controls start out disabled, matching the
            // full checkbox that the designer leaves unticked. The sender is this step and not the
            // full control, so OnChanged is not raised here.
            recurringControl_Changed(this, System.EventArgs.Empty);
        }

        public override string SummaryText
        {
            get
            {
                // The full-backup line is always written, whatever the other schedules hold.
                string summaryText = "\t" + string.Format(Properties.Resources.strSummaryRunFullBackup, Schedule) + Environment.NewLine;

                // The Enabled property of ScheduleSettings is checked here, not the Enabled state
                // of the control.
                if (ScheduleDiff != null && ScheduleDiff.Enabled)
                    summaryText += "\t" + string.Format(Properties.Resources.strSummaryRunDiffBackup, ScheduleDiff) + Environment.NewLine;
                if (ScheduleTLog != null && ScheduleTLog.Enabled)
                    summaryText += "\t" + string.Format(Properties.Resources.strSummaryRunTLogBackup, ScheduleTLog) + Environment.NewLine;

                return summaryText;
            }
        }

        public void SetScheduleSettings(ScheduleSettings full, ScheduleSettings diff, ScheduleSettings tlog)
        {
            Schedule = full;
            ScheduleDiff = diff;
            ScheduleTLog = tlog;
        }

        /// <summary>
        /// The designer wires only the full and diff controls to this handler. Only a change that
        /// comes from the full control raises OnChanged, because that is the only change that can
        /// alter IsValid.
        /// </summary>
        private void recurringControl_Changed(object sender, EventArgs e)
        {
            diffRecurringControl.Enabled = fullRecurringControl.CheckBoxChecked;
            tlogRecurringControl.Enabled = fullRecurringControl.CheckBoxChecked;
            if (sender == fullRecurringControl)
                OnChanged();
        }
    }
}
