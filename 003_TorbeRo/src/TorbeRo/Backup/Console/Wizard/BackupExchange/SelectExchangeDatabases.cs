using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.Console.Wizard.BackupExchange
{
    /// <summary>
    /// The Exchange databases of this server to back up; at least one must be checked.
    /// </summary>
    public class SelectExchangeDatabases : WizardStep
    {
        private readonly CheckedListBox lstDatabases = new CheckedListBox { Name = "lstDatabases", Left = 12, Top = 12, Width = 440, Height = 220, CheckOnClick = true };

        public SelectExchangeDatabases()
        {
            Title = "Exchange databases";
            Description = "Select the databases to back up.";
            Controls.Add(lstDatabases);
            // ItemCheck fires before the check state changes, so OnChanged is posted to run
            // afterwards and see the new count. BeginInvoke needs a window handle, hence the
            // guard.
            lstDatabases.ItemCheck += (s, e) => { if (IsHandleCreated) BeginInvoke((System.Action)OnChanged); };
        }

        public string ExchangeVersion
        {
            get { return ExchangeServerHost.GetVersion(); }
        }

        /// <summary>
        /// Lists the server's databases again, checking those of the plan.
        /// </summary>
        public List<Database> PreSelectedDatabases
        {
            set
            {
                lstDatabases.Items.Clear();
                foreach (ExchangeDatabaseData d in ExchangeServerHost.GetDatabases())
                {
                    // A storage group makes a storage-group item; otherwise public folders get an
                    // item with logs and the rest a standard one.
                    IExchangeDatabaseItem item = d.StorageGroup != null ? new StorageGroupDatabase(d.Name, d.DataFile, d.LogFolder, new ExchangeStorageGroupInfo { Name = d.StorageGroup, IsClustered = d.IsClustered })
                        : d.IsPublicFolder ? new ExchangeDatabaseWithLogs(d.Name, d.DataFile, d.LogFolder) : new StandardExchangeDatabase(d.Name, d.DataFile, d.LogFolder);
                    // A database is checked when the plan has one of the same name. A null list
                    // checks none.
                    lstDatabases.Items.Add(item, value != null && value.Exists(p => p.Name == d.Name));
                }
                // Raised because refilling the list changes IsValid.
                OnChanged();
            }
        }

        public List<IExchangeDatabaseItem> SelectedDatabases
        {
            get { return lstDatabases.CheckedItems.Cast<IExchangeDatabaseItem>().ToList(); }
        }

        public override bool IsValid
        {
            get { return lstDatabases.CheckedItems.Count > 0; }
        }

        public override string SummaryText
        {
            get { return "Databases: " + string.Join(", ", SelectedDatabases.Select(d => d.Name)); }
        }
    }
}
