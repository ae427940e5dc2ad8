/*
 * Lets the user pick which kind of data a restore works on, with one radio button for each
 * RestorePlanType. The constructor maps every type to its button and shows a button and its
 * description only when the matching FeatureFlags check passes. The Allow* setters then enable or
 * disable buttons through EnableRadioButton. TypeOfData reads the choice back, taking the sole
 * enabled type when IsNeedToShow is false, and on set checks the requested button or a related
 * fallback. IsNeedToShow tells the caller whether there is a choice to show, counting enabled
 * buttons rather than visible ones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    [System.Reflection.Obfuscation]
    public partial class DataTypeStep : Base.WizardStep
    {
        /// <summary>
        /// Holds a button for every restore type, whether or not its feature flag made it visible;
        /// IsNeedToShow, TypeOfData and EnableRadioButton all work from this map, and a type
        /// missing from it makes EnableRadioButton throw.
        /// </summary>
        private readonly Dictionary<RestorePlanType, RadioButton> m_radioButtons;

        public DataTypeStep()
        {
            InitializeComponent();
            m_radioButtons = new Dictionary<RestorePlanType, RadioButton>();
            m_radioButtons.Add(RestorePlanType.Files,    rdbFiles);
            
            // Buttons go into the map before the flag is checked, so an unsupported type's button
            // still counts in IsNeedToShow while it stays enabled; the flag only decides
            // visibility.
            if (FeatureFlags.IsFileBackupSupported())
            {
                rdbFiles.Visible = true;
                lblFilesDescription.Visible = true;
            }

            m_radioButtons.Add(RestorePlanType.BareMental, rdbBareMetal);
            m_radioButtons.Add(RestorePlanType.SystemState,rdbSystemState);
            
            if (FeatureFlags.IsWindowsOsSupported())
            {
                rdbBareMetal.Visible = true;
                lblBareMetalDescription.Visible = true;
                rdbSystemState.Visible = true;
                lblSystemStateDescription.Visible = true;
            }

            m_radioButtons.Add(RestorePlanType.MSSQLDatabases, rdbMSSQLDatabase);
            m_radioButtons.Add(RestorePlanType.MSSQLBackupFiles, rdbMSSQLBackupFiles);

            if (FeatureFlags.IsMSSQLAgentSupported())
            {
                rdbMSSQLDatabase.Visible = true;
                lblMSSQLDatabaseDescription.Visible = true;
                rdbMSSQLBackupFiles.Visible = true;
                lblMSSQLBackupFilesDescription.Visible = true;
            }

            m_radioButtons.Add(RestorePlanType.VMware, rdbVMwareMachine);
            if (FeatureFlags.IsVMwareAgentSupported())
            {
                rdbVMwareMachine.Visible = true;
                lblVMwareMachineDescription.Visible = true;
            }

            m_radioButtons.Add(RestorePlanType.HyperV, rdbHyperVMachine);
            if (FeatureFlags.IsHyperVAgentSupported())
            {
                rdbHyperVMachine.Visible = true;
                lblHyperVMachineDescription.Visible = true;
            }

            m_radioButtons.Add(RestorePlanType.PostgreSQL, rdbPostgreSQL);

            if (FeatureFlags.IsPostgreSQLAgentSupported())
            {
                rdbPostgreSQL.Visible = true;
                lblRestorePostgreSQL.Visible = true;
            }
        }

        /// <summary>
        /// Counts Enabled, not Visible: with Files and VMware enabled the result is true (2 &gt;
        /// 1); with only Files enabled it is false, and TypeOfData then takes the lone enabled type
        /// without looking at Checked.
        /// </summary>
        public bool IsNeedToShow => m_radioButtons.Count(a => a.Value.Enabled) > 1;

        public RestorePlanType TypeOfData
        {
            get
            {
                // Single needs exactly one enabled button here; it throws
                // InvalidOperationException if every button is disabled.
                if (!IsNeedToShow)
                {
                    var radioButon = m_radioButtons.Single(a => a.Value.Enabled);
                    return radioButon.Key;
                }
                else
                {
                    // Buttons sharing the flow panel uncheck one another and rdbFiles starts
                    // checked, so one checked button is expected; Single throws if none or several
                    // are checked.
                    var radioButon = m_radioButtons.Single(a => a.Value.Checked);
                    return radioButon.Key;
                }

            }

            set
            {
                // Requested types fall back within their family before Files: asking for
                // SystemState while rdbSystemState is disabled checks rdbBareMetal if it is
                // enabled, otherwise rdbFiles.
                switch (value)
                {
                    case RestorePlanType.BareMental:
                        if (rdbBareMetal.Enabled)
                            rdbBareMetal.Checked = true;
                        else if (rdbSystemState.Enabled)
                            rdbSystemState.Checked = true;
                        else
                            rdbFiles.Checked = true;
                        break;
                    case RestorePlanType.SystemState:
                        if (rdbSystemState.Enabled)
                            rdbSystemState.Checked = true;
                        else if (rdbBareMetal.Enabled)
                            rdbBareMetal.Checked = true;
                        else
                            rdbFiles.Checked = true;
                        break;
                    // PostgreSQL has no fallback: if its button is disabled, whichever button was
                    // already checked stays checked.
                    case RestorePlanType.PostgreSQL:
                        if (rdbPostgreSQL.Enabled)
                            rdbPostgreSQL.Checked = true;
                        break;
                    case RestorePlanType.MSSQLDatabases:
                        if (rdbMSSQLDatabase.Enabled)
                            rdbMSSQLDatabase.Checked = true;
                        else if (rdbMSSQLBackupFiles.Enabled)
                            rdbMSSQLBackupFiles.Checked = true;
                        else
                            rdbFiles.Checked = true;
                        break;
                    case RestorePlanType.MSSQLBackupFiles:
                        if (rdbMSSQLBackupFiles.Enabled)
                            rdbMSSQLBackupFiles.Checked = true;
                        else if (rdbMSSQLDatabase.Enabled)
                            rdbMSSQLDatabase.Checked = true;
                        else
                            rdbFiles.Checked = true;
                        break;
                    // VMware and HyperV fall back straight to Files.
                    case RestorePlanType.VMware:
                        if (rdbVMwareMachine.Enabled)
                            rdbVMwareMachine.Checked = true;
                        else
                            rdbFiles.Checked = true;
                        break;

                    case RestorePlanType.HyperV:
                        if (rdbHyperVMachine.Enabled)
                            rdbHyperVMachine.Checked = true;
                        else
                            rdbFiles.Checked = true;
                        break;

                    default:
                        // Files lands here and is checked even when disabled. Any type
                        // missing from the map throws KeyNotFoundException.
                        m_radioButtons[value].Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Disabling the checked button first moves the check to rdbFiles, so TypeOfData's Checked
        /// lookup lands on Files rather than a disabled choice; disabling Files while it is checked
        /// leaves it checked.
        /// </summary>
        private void EnableRadioButton(RestorePlanType typeOfData, bool enable)
        {
            RadioButton radioButton = m_radioButtons[typeOfData];
            if (enable)
            {
                radioButton.Enabled = true;
            }
            else 
            {
                if(radioButton.Checked)
                    rdbFiles.Checked = true;
                radioButton.Enabled = false;
            }
        }
        
        /// <summary>
        /// Write-only switches the caller sets to narrow the choices; each forwards to
        /// EnableRadioButton.
        /// </summary>
        public bool AllowFile
        {
            set { EnableRadioButton(RestorePlanType.Files, value); }
        }

        public bool AllowBareMetal
        {
            set { EnableRadioButton(RestorePlanType.BareMental, value); }
        }

        public bool AllowSystemState
        {
            set { EnableRadioButton(RestorePlanType.SystemState, value); }
        }

        public bool AllowMSSQL
        {
            // Both MSSQL choices are enabled or disabled together.
            set
            {
                EnableRadioButton(RestorePlanType.MSSQLDatabases, value);
                EnableRadioButton(RestorePlanType.MSSQLBackupFiles, value);
            }
        }

        public bool AllowVMware
        {
            set { EnableRadioButton(RestorePlanType.VMware, value); }
        }

        public bool AllowHyperV
        {
            set { EnableRadioButton(RestorePlanType.HyperV, value); }
        }

        public bool AllowPostgreSQL
        {
            set { EnableRadioButton(RestorePlanType.PostgreSQL, value); }
        }
    }
}
