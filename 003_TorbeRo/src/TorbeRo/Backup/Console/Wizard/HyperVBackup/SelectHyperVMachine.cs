/*
 * Lists Hyper-V machines for selection. Setting HyperVInstanceWrapper stores a handle and calls
 * FillItems. The overridden background worker then reads the machine list from that handle, sorts
 * it and builds checkable list items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorbeRo.Backup.Console.Wizard.VMWareBackup;
using System.Windows.Forms;
using System.Globalization;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Utils;
using System.ComponentModel;

namespace TorbeRo.Backup.Console.Wizard.HyperVBackup
{
    [System.Reflection.Obfuscation]
    public class SelectHyperVMachine : SelectVirtualMachine
    {
        private HyperVInstanceHandle m_instanceWrapper = null;
        private IContainer components = null;

        /// <summary>
        /// Write-only. The handle must be set before the worker runs, since DoWork calls it
        /// directly.
        /// </summary>
        public HyperVInstanceHandle HyperVInstanceWrapper
        {
            set
            {
                m_instanceWrapper = value;

                FillItems();
            }
        }

        public SelectHyperVMachine()
        {
            InitializeComponent();
        }

        protected override void getDatabasesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;

            var items = new List<ListViewItem>();

            var machines = m_instanceWrapper.GetMachineList(null);

            if (machines != null)
            {
                // Case-insensitive sort in the current UI culture: for example "beta", "Alpha",
                // "ALPHA2" become Alpha, ALPHA2, Beta.
                machines.Sort((left, right) =>
                {
                    return String.Compare(left.GetName(), right.GetName(), CultureInfo.CurrentUICulture, CompareOptions.IgnoreCase);
                });
                foreach (var machine in machines)
                {
                    var li = new ListViewItem(machine.GetName());
                    li.Tag = machine;

                    // Items are pre-checked only in selected-machines mode when a saved name list
                    // exists; otherwise they start unchecked.
                    if (m_selectedDatabases != null && DatabaseSelectionType == DatabaseSelectionType.SelectedDatabases)
                    {
                        li.Checked = m_selectedDatabases.Contains(machine.GetName());
                    }

                    items.Add(li);

                    // Cancelling mid-loop returns before e.Result is set, so the partial list is
                    // dropped.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // A null machine list yields an empty result. A cancel requested after the loop still
            // marks the run cancelled even though the result is set.
            e.Result = items;

            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectHyperVMachine));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "SelectHyperVMachine";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
