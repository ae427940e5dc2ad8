using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.MSSQL;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// The databases chosen on the source page and the name each is restored as; the names already on the target are
    /// looked up in the background and highlighted, and restoring over them needs Overwrite.
    /// </summary>
    public class DatabasesToRestore : Base.WizardStep
    {
        /// <summary>
        /// Rows cannot be added or deleted, so every row keeps the RestoreDatabase it was filled
        /// with.
        /// </summary>
        protected readonly DataGridView grid = new DataGridView { Name = "grid", Left = 12, Top = 10, Width = 440, Height = 200, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        protected readonly DataGridViewTextBoxColumn clmDatabase = new DataGridViewTextBoxColumn { Name = "clmDatabase", HeaderText = "Database", DataPropertyName = "SelectedDatabase", ReadOnly = true, Width = 210 };
        protected readonly DataGridViewTextBoxColumn clmRestoreAs = new DataGridViewTextBoxColumn { Name = "clmRestoreAs", HeaderText = "Restore as", DataPropertyName = "RestoreAs", Width = 210 };
        protected readonly CheckBox chkOverwriteDatabase = new CheckBox { Name = "chkOverwriteDatabase", Text = "Overwrite existing databases", Left = 12, Top = 220, Width = 400 };
        protected readonly Label lblStatus = new Label { Name = "lblStatus", Left = 12, Top = 246, Width = 440 };
        protected DataTable m_dataSource;
        protected string m_progressFormCaption = "Connecting to SQL Server";
        protected string m_progressFormText = "Retrieving databases...";
        protected string m_summaryText = "Databases: {0}";
        protected readonly ManualResetEvent m_pauseWorker = new ManualResetEvent(true);
        private readonly HashSet<string> m_existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public DatabasesToRestore()
        {
            Title = "Databases to restore";
            Description = "Check the names the databases are restored as.";
            InitDataSource();
            grid.Columns.AddRange(clmDatabase, clmRestoreAs);
            grid.DataSource = m_dataSource;
            Controls.AddRange(new Control[] { grid, chkOverwriteDatabase, lblStatus });
            chkOverwriteDatabase.CheckedChanged += (s, e) => OnChanged();
            grid.CellFormatting += (s, e) =>
            {
                var row = ((DataRowView)grid.Rows[e.RowIndex].DataBoundItem).Row;
                // `is bool` also covers a DBNull in Highlight, which is drawn in the normal
                // colour.
                e.CellStyle.ForeColor = row["Highlight"] is bool && (bool)row["Highlight"] ? System.Drawing.Color.Red : grid.DefaultCellStyle.ForeColor;
            };
        }

        /// <summary>
        /// Subclasses may add columns, but the first four must stay in this order, because
        /// MSSQLDatabases adds rows by position.
        /// </summary>
        protected virtual void InitDataSource()
        {
            m_dataSource = new DataTable();
            m_dataSource.Columns.Add("SelectedDatabase", typeof(string));
            m_dataSource.Columns.Add("RestoreAs", typeof(string));
            m_dataSource.Columns.Add("RestoreDatabase", typeof(RestoreDatabase));
            m_dataSource.Columns.Add("Highlight", typeof(bool));
        }

        /// <summary>
        /// The target instance; setting it looks up the databases already there.
        /// </summary>
        public ConnectionCredentials SQLInstance
        {
            get { return m_instance; }
            // Every assignment starts a new background lookup.
            set { m_instance = value; FillDataGrid(); }
        }
        private ConnectionCredentials m_instance;

        public List<RestoreDatabase> MSSQLDatabases
        {
            // Returns the objects stored in the rows; the edited names stay in the RestoreAs
            // column.
            get { return m_dataSource.Rows.Cast<DataRow>().Select(r => (RestoreDatabase)r["RestoreDatabase"]).ToList(); }
            set
            {
                // Null leaves the current rows unchanged.
                if (value == null)
                    return;
                m_dataSource.Clear();
                foreach (RestoreDatabase db in value)
                    m_dataSource.Rows.Add(db.InstanceName + "\\" + db.DatabaseName, db.DatabaseName, db, false);
            }
        }

        public bool Overwrite
        {
            get { return chkOverwriteDatabase.Checked; }
            set { chkOverwriteDatabase.Checked = value; }
        }

        /// <summary>
        /// Lists the names on the target in the background, then highlights the rows that would overwrite one.
        /// </summary>
        protected void FillDataGrid()
        {
            var worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            worker.DoWork += getDatabasesWorker_DoWork;
            worker.RunWorkerCompleted += (s, e) =>
            {
                // The list is cleared first, so names from an earlier instance do not linger.
                // After an error or a cancel, nothing is highlighted and the error text stays in
                // the status line.
                lblStatus.Text = e.Error != null ? e.Error.Message : string.Empty;
                m_existing.Clear();
                if (e.Error == null && !e.Cancelled && e.Result != null)
                    m_existing.UnionWith((List<string>)e.Result);
                foreach (DataRow row in m_dataSource.Rows)
                    row["Highlight"] = m_existing.Contains(row["RestoreAs"] as string ?? string.Empty);
                grid.Invalidate();
                OnChanged();
            };
            lblStatus.Text = m_progressFormText;
            worker.RunWorkerAsync();
        }

        protected virtual void getDatabasesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // With no instance, Result stays null and the completion handler empties the list.
            if (m_instance == null)
                return;
            var server = new ServerConnection(m_instance.Server) { IsWindowsAuthentication = m_instance.IsWindowsAuthentication, Login = m_instance.Login, Password = m_instance.Password };
            // A failed connection ends the work with e.Error, which the completion handler shows.
            server.Connect();
            e.Result = server.GetDatabases().Select(d => d.Name).ToList();
            // The event starts signalled, so this returns at once unless it has been reset. While
            // it is reset, completion waits, even though Result is already set.
            m_pauseWorker.WaitOne();
        }

        protected virtual string GetSpecifyNewNameMessage()
        {
            return "Specify the name each database is restored as.";
        }

        protected virtual string GetUseOverwriteMessage()
        {
            return "A database of that name exists; choose another name or check Overwrite.";
        }

        /// <summary>
        /// Every row needs a name, and a name already on the target needs Overwrite.
        /// </summary>
        public override void MovedForward(CancelEventArgs args)
        {
            // Commit a cell still being edited, so its text is in the table before the names are
            // read.
            grid.EndEdit();
            var names = m_dataSource.Rows.Cast<DataRow>().Select(r => (r["RestoreAs"] as string ?? string.Empty).Trim()).ToList();
            // A missing name is reported before a clash. A name on the target is accepted only
            // with Overwrite ticked.
            string message = names.Any(n => n.Length == 0) ? GetSpecifyNewNameMessage() : !Overwrite && names.Any(m_existing.Contains) ? GetUseOverwriteMessage() : null;
            if (message != null)
            {
                MessageBox.Show(m_wizardForm, message, Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Cancelling keeps the wizard on this page.
                args.Cancel = true;
                return;
            }
            base.MovedForward(args);
        }

        public override string SummaryText
        {
            // m_summaryText must contain "{0}"; it receives the restore names joined by commas.
            get { return string.Format(m_summaryText, string.Join(", ", m_dataSource.Rows.Cast<DataRow>().Select(r => r["RestoreAs"] as string))) + (Overwrite ? " (overwrite)" : string.Empty); }
        }
    }
}
