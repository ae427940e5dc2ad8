/*
 * Adapts the database restore grid to virtual machines: each row holds a shown host\VM path, an
 * editable restore-as name, the source RestoredVirtualMachine and a highlight flag.
 * VirtualMachines loads plan entries into rows and reads them back with the edited names. The
 * background worker uses the assigned VMwareConnection to find the host named by Host and returns
 * that host's machine names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Base;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    [Obfuscation(Exclude = true, Feature = "rename")]
    public partial class VirtualMachinesToRestore : DatabasesToRestore
    {
        private VMwareConnection m_vmwareInstanceWrapper;

        public VirtualMachinesToRestore()
        {
            InitializeComponent();
            m_progressFormCaption = Resources.strConnectingToVMwareHost;
            m_progressFormText = Resources.strRetrievingVirtualMachines;
            m_summaryText = Resources.strRestoreVMwareSummary;

            clmDatabase.HeaderText = Resources.strColumnSelectedVirtualMachine;
        }

        protected override void InitDataSource()
        {
            // The column names SelectedDatabase, RestoreAs and RestoreDatabase are read by name
            // elsewhere in this class, so renaming one means changing every lookup.
            m_dataSource = new DataTable();
            m_dataSource.Columns.Add("SelectedDatabase", typeof (string));
            m_dataSource.Columns.Add("RestoreAs", typeof (string));
            m_dataSource.Columns.Add("RestoreDatabase", typeof (RestoredVirtualMachine));
            m_dataSource.Columns.Add("Highlight", typeof (bool));
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public VMwareConnection VMwareInstance
        {
            set
            {
                // The connection is stored before FillDataGrid is called because the worker below
                // uses this field.
                m_vmwareInstanceWrapper = value;
                FillDataGrid();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public string Host { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public List<RestoredVirtualMachine> VirtualMachines
        {
            get
            {
                // Builds new objects instead of returning the stored ones. Only HostName and
                // VMName are copied from the row's RestoredVirtualMachine, and NewVMName comes
                // from the RestoreAs cell, so edits made in that column are returned.
                List<RestoredVirtualMachine> result = new List<RestoredVirtualMachine>();
                foreach (DataRow row in m_dataSource.Rows)
                {
                    RestoredVirtualMachine rdb = row["RestoreDatabase"] as RestoredVirtualMachine;
                    RestoredVirtualMachine restored = new RestoredVirtualMachine();
                    restored.HostName = rdb.HostName;
                    restored.VMName = rdb.VMName;
                    restored.NewVMName = row["RestoreAs"] as string;

                    result.Add(restored);
                }

                return result;
            }
            set
            {
                // A null list leaves the current rows in place, while an empty list clears the
                // grid.
                if ( value == null )
                    return;
                m_dataSource.Clear();
                foreach (RestoredVirtualMachine db in value)
                {
                    // Example: HostName esx1, VMName web and an empty NewVMName give the row
                    // "esx1\web" with RestoreAs "web"; a non-empty NewVMName is shown in place of
                    // web.
                    m_dataSource.Rows.Add(new object[]
                                              {
                                                  string.Format("{0}\\{1}", db.HostName, db.VMName),
                                                  string.IsNullOrEmpty(db.NewVMName) ? db.VMName : db.NewVMName,
                                                  db
                                              });
                }
            }
        }

        protected override string GetSpecifyNewNameMessage()
        {
            return Resources.strSpecifyNewVirtualMachineName;
        }

        protected override string GetUseOverwriteMessage()
        {
            return Resources.strUseOverwriteVirtualMachine;
        }

        protected override void getDatabasesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = (BackgroundWorker) sender;
                List<string> result = new List<string>();
                // The host is matched by exact, case-sensitive name against Host.
                List<HostInfo> hosts = m_vmwareInstanceWrapper.GetHosts(null);
                HostInfo host = hosts.Find(h => h.Name == Host);
                if ( host == null )
                    throw new Exception(string.Format(Resources.strHostNotFound, Host));
                List<VirtualMachineInfo2> machines = m_vmwareInstanceWrapper.GetMachines(host.Name, new NoCancellation());
                foreach (VirtualMachineInfo2 machine in machines)
                {
                    result.Add(machine.Name);
                    // Cancellation is checked after each name is added, so a cancel ends the loop
                    // early and leaves Result unset.
                    if ( worker.CancellationPending )
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                e.Result = result;
                if ( worker.CancellationPending )
                    e.Cancel = true;
            }
            catch
            {
                // The failure path and the success path both wait on the base class's pause event,
                // so the worker cannot finish until that event is set.
                m_pauseWorker.WaitOne();
                throw;
            }
            m_pauseWorker.WaitOne();
        }
    }
}
