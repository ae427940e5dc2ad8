/*
 * Wizard step that lists virtual machines from a VMware connection and maps the inherited
 * database-selection radio buttons onto VM backup types. Assigning VMwareInstance stores the
 * connection and calls FillItems. The overridden worker then reads, sorts and wraps the machines
 * as checkable items. SummaryText describes the current choice, and Dispose also disposes the
 * stored connection. Subclasses may override the worker and leave the connection unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorbeRo.Backup.Console.Wizard.BackupDatabase;
using TorbeRo.Backup.Engine.Plan.VM;
using System.Windows.Forms;
using System.ComponentModel;
using TorbeRo.Backup.Console.Wizard.VMWareBackup;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Console.Wizard.HyperVBackup;
using System.Globalization;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Utils;

namespace TorbeRo.Backup.Console.Wizard.VMWareBackup
{
    [System.Reflection.Obfuscation]
    public class SelectVirtualMachine : SelectDatabase
    {
        /// <summary>
        /// Set only through VMwareInstance. It stays null when a subclass supplies machines another
        /// way, and Dispose allows for that.
        /// </summary>
        private VMwareConnection m_vmInstanceWrapper = null;
        private IContainer components = null;

        [Localizable(false), Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public VMwareConnection VMwareInstance
        {
            set
            {
                m_vmInstanceWrapper = value;

                FillItems();
            }
        }

        /// <summary>
        /// The radio buttons are reused: "all" means every machine, "user" means every powered-on
        /// machine, and anything else counts as a hand-picked list.
        /// </summary>
        public VMBackupTypes VMSelectionType
        {
            get
            {
                if (rdbAllDatabases.Checked)
                {
                    return VMBackupTypes.BackupAllMachines;
                }
                if (rdbUserDatabases.Checked)
                {
                    return VMBackupTypes.BackupAllPowerdOnMachines;
                }
                return VMBackupTypes.BackupSelectedMachines;
            }
            set
            {
                switch (value)
                {
                    case VMBackupTypes.BackupAllMachines:
                        {
                            rdbAllDatabases.Checked = true;
                            break;
                        }
                    case VMBackupTypes.BackupAllPowerdOnMachines:
                        {
                            rdbUserDatabases.Checked = true;
                            break;
                        }
                    // Any value other than the two "all" modes, BackupSelectedMachines included,
                    // selects the hand-picked button.
                    default:
                        {
                            rdbSelectedDatabases.Checked = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Built from the base DatabaseSelectionType, not from VMSelectionType. For example,
        /// selected names web and db give the header line followed by one tab-indented line for
        /// each name. Any other selection type leaves just the header.
        /// </summary>
        public override string SummaryText
        {
            get
            {
                String summary = Resources.summaryBackupVirtualMachines + Environment.NewLine;

                DatabaseSelectionType dbSelectionType = this.DatabaseSelectionType;

                switch (dbSelectionType)
                {
                    case DatabaseSelectionType.AllDatabases:
                        summary += "\t" + Resources.summaryAllVirtualMachines;
                        break;
                    case DatabaseSelectionType.UserDatabases:
                        summary += "\t" + Resources.summaryAllRunningVirtualMachines;
                        break;
                    case DatabaseSelectionType.SelectedDatabases:
                        foreach (var name in this.Databases)
                        {
                            summary += "\t" + name + Environment.NewLine;
                        }
                        break;
                }

                return summary;
            }
        }

        public SelectVirtualMachine()
        {
            InitializeComponent();

            // Set after InitializeComponent, replacing the base progress text with the
            // machine-list string.
            this.m_strProgressText = Resources.strGettingMachines;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // This step disposes the connection it was given. A failure while doing so is logged
            // as a warning so that base.Dispose still runs.
            try
            {
                if (m_vmInstanceWrapper != null)
                {
                    m_vmInstanceWrapper.Dispose();
                }
            }
            catch (Exception e)
            {
                ErrorLogger.Warn(e.Message, e);
            }
            base.Dispose(disposing);
        }

        protected override void getDatabasesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;

            var items = new List<ListViewItem>();

            // Runs on the worker thread. The connection must have been assigned through
            // VMwareInstance first.
            var machines = m_vmInstanceWrapper.GetMachineList(null);

            if (machines != null)
            {
                machines.Sort((left, right) =>
                {
                    return String.Compare(left.GetName(), right.GetName(), CultureInfo.CurrentUICulture, CompareOptions.IgnoreCase);
                });

                foreach (var machine in machines)
                {
                    var li = new ListViewItem(machine.GetName());

                    li.Tag = machine;

                    // Pre-checks by name only in selected-machines mode and only when a saved list
                    // exists.
                    if (m_selectedDatabases != null && DatabaseSelectionType == DatabaseSelectionType.SelectedDatabases)
                    {
                        li.Checked = m_selectedDatabases.Contains(machine.GetName());
                    }

                    items.Add(li);

                    // A cancel seen mid-loop returns without a result. One seen after the loop
                    // keeps the full list but still sets e.Cancel.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            e.Result = items;

            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectVirtualMachine));
            this.SuspendLayout();
            resources.ApplyResources(this.rdbAllDatabases, "rdbAllDatabases");
            resources.ApplyResources(this.lblAllDatabases, "lblAllDatabases");
            resources.ApplyResources(this.lblUserDatabases, "lblUserDatabases");
            resources.ApplyResources(this.rdbUserDatabases, "rdbUserDatabases");
            resources.ApplyResources(this.lblSelectedDatabases, "lblSelectedDatabases");
            resources.ApplyResources(this.rdbSelectedDatabases, "rdbSelectedDatabases");
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Databases = (List<string>)resources.GetObject("$this.Databases");
            this.Name = "SelectVirtualMachine";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
