/*
 * A wizard step that edits how long backup versions are kept. Its properties pass values through
 * to the purge options control and the delete-files controls. DeleteSettings loads an IBackupPlan
 * into the controls, and SaveDeleteSettings writes the same fields back. Only for
 * CloudRetentionSettings do these two also move the delete-if-deleted-locally values. Event
 * handlers keep the controls' enabled and visible states in step. A warning is shown whenever the
 * effective settings allow the last version to be deleted. SummaryText turns the current state
 * into readable lines, honouring simple mode, the choice between defaults and custom settings, and
 * whether the delete-files option is shown.
 */
using System;
using System.Windows.Forms;

using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    public partial class Purge : WizardStep
    {
        public bool IsSimpleMode
        {
            set
            {
                // Simple mode disables the whole panel, and SummaryText then reports purging as
                // unavailable instead of listing the settings.
                purgeOptionsPanel.Enabled = !value;
            }
        }

        private bool m_showDeleteFilesOption = true;

        [System.ComponentModel.DefaultValue(true)]
        public bool ShowDeleteFilesOption
        {
            set
            {
                // The flag is stored because SummaryText uses it to leave out the delete-files
                // line when the option is hidden.
                m_showDeleteFilesOption = value;
                chkDeleteFiles.Visible = value;
                lblDeleteFilesPeriod.Visible = value;
                lblDeleteFilesPeriod2.Visible = value;
                udNumberOfDaysToDelete.Visible = value;
            }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool ShowDelayPurge
        {
            set
            {
                purgeOptions.ShowDelayPurge = value;
            }
        }

        public bool UseDefaults
        {
            get
            {
                return rbUseDefaults.Checked;
            }
            set
            {
                // Both buttons are set explicitly. Setting either one fires
                // rbCustom_CheckedChanged, which re-enables the options and recomputes the
                // warning.
                rbUseDefaults.Checked = value;
                rbCustom.Checked = !value;
            }
        }

        public IBackupPlan DeleteSettings
        {
            set
            {
                // Write-only. A null plan throws on this first access. Assigning UseDefaults and
                // the retention values raises the change handlers, so the warning reflects the
                // loaded plan.
                this.UseDefaults = value.RetentionUseDefaultSettings;
                this.NumberOfVersions = value.RetentionNumberOfVersions;
                this.RetentionTime = value.RetentionTime;
                this.RetentionDeleteLastVersion = value.RetentionDeleteLastVersion;
                this.Delay = value.RetentionDelay;

                // For any other plan type, the delete-files checkbox and day count keep whatever
                // values they already had.
                if (value is CloudRetentionSettings)
                {
                    this.DeleteFiles = ((CloudRetentionSettings) value).DeleteCloudVersionIfDeletedLocally;
                    this.DeleteFilesAfter = ((CloudRetentionSettings) value).DeleteIfDeletedLocallyAfter;
                }
            }
        }

        /// <summary>
        /// Mirrors DeleteSettings field for field. The plan object is changed in place.
        /// </summary>
        public void SaveDeleteSettings(IBackupPlan purge)
        {
            purge.RetentionUseDefaultSettings = UseDefaults;
            purge.RetentionNumberOfVersions = NumberOfVersions;
            purge.RetentionTime = RetentionTime;
            purge.RetentionDeleteLastVersion = RetentionDeleteLastVersion;
            purge.RetentionDelay = Delay;

            if (purge is CloudRetentionSettings)
            {
                ((CloudRetentionSettings)purge).DeleteCloudVersionIfDeletedLocally = DeleteFiles; 
                ((CloudRetentionSettings)purge).DeleteIfDeletedLocallyAfter = DeleteFilesAfter; 
            }
        }
        
        public int NumberOfVersions
        {
            get
            {
                return purgeOptions.NumberOfVersions;
            }
            set
            {
                purgeOptions.NumberOfVersions = value;
            }
        }
        
        public TimeSpan Delay
        {
            get
            {
                return purgeOptions.RetentionDelay;
            }
            set
            {
                purgeOptions.RetentionDelay = value;
            }
        }

        public TimeSpan RetentionTime
        {
            get
            {
                return purgeOptions.RetentionTime;
            }
            set
            {
                purgeOptions.RetentionTime = value;
            }
        }

        public bool RetentionDeleteLastVersion
        {
            get
            {
                return purgeOptions.RetentionDeleteLastVersion;
            }
            set
            {
                purgeOptions.RetentionDeleteLastVersion = value;
            }
        }
        public bool DeleteFiles
        {
            get
            {
                return chkDeleteFiles.Checked;
            }
            set
            {
                chkDeleteFiles.Checked = value;
            }
        }
        public int DeleteFilesAfter
        {
            get
            {
                // The cast truncates any fraction in the decimal Value.
                return (int)udNumberOfDaysToDelete.Value;
            }
            set
            {
                // NumericUpDown throws ArgumentOutOfRangeException for values outside Minimum and
                // Maximum. The designer sets Maximum to int.MaxValue and leaves Minimum at its
                // default, so negative values throw.
                udNumberOfDaysToDelete.Value = value;
            }
        }
        public bool IsGarneVio
        {
            set
            {
                // False does nothing, so this cannot restore controls that an earlier true hid.
                if (!value)
                    return;

                // m_showDeleteFilesOption is not changed here, so SummaryText still bases the
                // delete-files line on that flag and on whether the checkbox is ticked.
                chkDeleteFiles.Visible = false;
                lblDeleteFilesPeriod.Visible = false;
                udNumberOfDaysToDelete.Visible = false;
                lblDeleteFilesPeriod2.Visible = false;
                chkDeleteFiles.Text = Properties.Resources.strPurgeStepChkDeleteFilesText;
                warningPrompt.WarningText = Properties.Resources.strPurgeStepWarningPromptText;
            }
        }

        public override string SummaryText
        {
            get
            {
                string summaryText = Properties.Resources.strPurgeOptions + Environment.NewLine;
                // A disabled panel means simple mode, set through IsSimpleMode.
                if (purgeOptionsPanel.Enabled)
                {
                    if (rbUseDefaults.Checked)
                    {
                        summaryText += "\t" + Properties.Resources.strDefaultPurgeOptions +
                                       Environment.NewLine;
                    }
                    else
                    {
                        // A retention time of either zero or TimeSpan.MaxValue is reported as
                        // never purging.
                        if (purgeOptions.RetentionTime == TimeSpan.Zero ||
                            purgeOptions.RetentionTime == TimeSpan.MaxValue)
                        {
                            summaryText += "\t" + Properties.Resources.strNeverPurgeVersions +
                                           Environment.NewLine;
                        }
                        else
                        {
                            summaryText += "\t" + string.Format(Properties.Resources.strPurgeVersionsOlderThan,
                                                                purgeOptions.FileVersionAgeNum,
                                                                purgeOptions.FileVersionAge) + Environment.NewLine;
                        }

                        // int.MaxValue, the designer's initial value, means keep every version.
                        // For example, 3 produces the keep-only-N line with 3 filled in.
                        if (purgeOptions.NumberOfVersions == int.MaxValue)
                        {
                            summaryText += "\t" + Properties.Resources.strKeepAllVersions + Environment.NewLine;
                        }
                        else
                        {
                            summaryText += "\t" + string.Format(Properties.Resources.strKeepOnlyNVersions,
                                                                purgeOptions.NumberOfVersions) + Environment.NewLine;
                        }
                        // The delay line is added only for a non-zero delay. The designer starts
                        // the delay at zero, so no delay line appears by default.
                        if (purgeOptions.RetentionDelay != TimeSpan.Zero)
                        {
                            summaryText += "\t" + string.Format(Properties.Resources.strPurgeDelayFor,
                                                                purgeOptions.RetentionDelayNum,
                                                                purgeOptions.RetentionDelayMeasure) + Environment.NewLine;
                        }
                    }
                }
                else
                {
                    summaryText += "\t" + Properties.Resources.strDoesntAllowedForSimpleMode +
                                   Environment.NewLine;
                }
                
                if (m_showDeleteFilesOption && chkDeleteFiles.Checked)
                {
                    summaryText += "\t" + string.Format(Properties.Resources.strDeleteFilesThatHaveBeenDeletedLocally,
                                                        DeleteFilesAfter);
                }
                // Trim removes the trailing newline left by the last line and any whitespace at
                // the ends, so the result has no final line break.
                return summaryText.Trim();
            }
        }

        public Purge()
        {
            InitializeComponent();

            // Title and description are set after InitializeComponent so the resource strings
            // replace anything the designer applied.
            this.Title = Properties.Resources.strPurgeTitle;
            this.Description = Properties.Resources.strPurgeDescription;
        }

        private void rbCustom_CheckedChanged(object sender, EventArgs e)
        {
            // The options control is editable only in custom mode. The handler then recomputes the
            // warning, because the values it checks switch between the control and the engine
            // defaults.
            purgeOptions.Enabled = rbCustom.Checked;
            purgeOptions_ValueChanged(this, EventArgs.Empty);
        }

        private void lnkUseDefaults_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TorbeRo.Backup.Console.Dialogs.Options opts = new TorbeRo.Backup.Console.Dialogs.Options();

            // Opens the options dialog on the general page, modal and owned by this step. Nothing
            // here recomputes the warning after the dialog closes.
            opts.View(TorbeRo.Backup.Console.Dialogs.Options.OptionsPage.GeneralOptions);

            opts.ShowDialog(this);
        }

        private void chkDeleteFiles_CheckedChanged(object sender, EventArgs e)
        {
            // The warning and the day-count controls follow the checkbox, so the period can only
            // be edited while deletion is ticked.
            warningPrompt.Visible = chkDeleteFiles.Checked;
            lblDeleteFilesPeriod.Enabled = lblDeleteFilesPeriod2.Enabled = udNumberOfDaysToDelete.Enabled = chkDeleteFiles.Checked;
        }

        private void purgeOptions_ValueChanged(object sender, EventArgs e)
        {
            // TimeSpan.MaxValue acts as the marker for no warning and stays in place unless a
            // delete-last-version setting applies.
            TimeSpan keepLastVersionOlderThan = TimeSpan.MaxValue;

            if (!rbUseDefaults.Checked)
            {
                // Custom mode reads the options control; defaults mode reads the engine settings.
                // A warning needs delete-last-version to be on and a finite retention time. For
                // example, delete-last-version on with 7 days sets keepLastVersionOlderThan to 7
                // days.
                if (purgeOptions.RetentionDeleteLastVersion && purgeOptions.RetentionTime != TimeSpan.MaxValue)
                {
                    keepLastVersionOlderThan = purgeOptions.RetentionTime;
                }
            }
            else
            {
                if (EngineSettings.Instance.DefaultRetentionDeleteLastVersion &&
                    EngineSettings.Instance.DefaultRetentionTime != TimeSpan.MaxValue)
                {
                    keepLastVersionOlderThan = EngineSettings.Instance.DefaultRetentionTime;
                }                
            }

            if (keepLastVersionOlderThan == TimeSpan.MaxValue)
            {
                warningDoNotKeepLastVersion.Visible = false;
            }
            else
            {
                // TotalDays is a double, so the 7-day example formats as 7 and a fraction of a day
                // keeps its decimals.
                warningDoNotKeepLastVersion.WarningText = string.Format(Properties.Resources.strWarningDoNotKeepLastVersion,
                                                                        keepLastVersionOlderThan.TotalDays);
                warningDoNotKeepLastVersion.Visible = true;
            }
        }
    }
}
