using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.MSSQL;

namespace TorbeRo.Backup.Console.Wizard.BackupDatabase
{
    /// <summary>
    /// The databases of a plan: all, all user databases, or the ones checked in the list, which a background
    /// worker fills from the SQL Server instance (subclasses list other items the same way).
    /// </summary>
    public class SelectDatabase : WizardStep
    {
        protected RadioButton rdbAllDatabases = new RadioButton { Name = "rdbAllDatabases", Text = "All databases" };
        protected RadioButton rdbUserDatabases = new RadioButton { Name = "rdbUserDatabases", Text = "All user databases" };
        protected RadioButton rdbSelectedDatabases = new RadioButton { Name = "rdbSelectedDatabases", Text = "Selected databases", Checked = true };
        protected Label lblAllDatabases = new Label(), lblUserDatabases = new Label(), lblSelectedDatabases = new Label();
        protected ListView lvDatabases = new ListView { Name = "lvDatabases", CheckBoxes = true, View = View.List };
        protected string m_strProgressText = "Getting databases...";
        protected List<string> m_selectedDatabases = new List<string>();
        private readonly Label lblProgress = new Label { Name = "lblProgress", AutoSize = true };
        private BackgroundWorker getDatabasesWorker;
        private bool m_filled;

        public SelectDatabase()
        {
            Title = "Databases";
            Description = "Select the databases to back up.";
            rdbAllDatabases.SetBounds(12, 10, 300, 22);
            rdbUserDatabases.SetBounds(12, 34, 300, 22);
            rdbSelectedDatabases.SetBounds(12, 58, 300, 22);
            lvDatabases.SetBounds(30, 84, 420, 180);
            lblProgress.SetBounds(30, 268, 300, 20);
            Controls.AddRange(new Control[] { rdbAllDatabases, rdbUserDatabases, rdbSelectedDatabases, lvDatabases, lblProgress });
            foreach (RadioButton rb in new[] { rdbAllDatabases, rdbUserDatabases, rdbSelectedDatabases })
                rb.CheckedChanged += (s, e) => { lvDatabases.Enabled = rdbSelectedDatabases.Checked; OnChanged(); };
            lvDatabases.ItemChecked += (s, e) => OnChanged();
        }

        /// <summary>
        /// The instance to list; the list is loaded each time the page is shown.
        /// </summary>
        public ConnectionCredentials SQLInstance { get; set; }

        public DatabaseSelectionType DatabaseSelectionType
        {
            get { return rdbAllDatabases.Checked ? DatabaseSelectionType.AllDatabases : rdbUserDatabases.Checked ? DatabaseSelectionType.UserDatabases : DatabaseSelectionType.SelectedDatabases; }
            set { (value == DatabaseSelectionType.AllDatabases ? rdbAllDatabases : value == DatabaseSelectionType.UserDatabases ? rdbUserDatabases : rdbSelectedDatabases).Checked = true; }
        }

        /// <summary>
        /// The checked items once the list is loaded; before that, the names given.
        /// </summary>
        public List<string> Databases
        {
            // Before loading, a copy is returned so callers cannot change the saved names.
            get { return m_filled ? lvDatabases.CheckedItems.Cast<ListViewItem>().Select(i => i.Text).ToList() : new List<string>(m_selectedDatabases); }
            set { m_selectedDatabases = value == null ? new List<string>() : new List<string>(value); }
        }

        /// <summary>
        /// In "selected" mode at least one item must be checked.
        /// </summary>
        public override bool IsValid
        {
            get { return !rdbSelectedDatabases.Checked || Databases.Count > 0; }
        }

        public override string SummaryText
        {
            get
            {
                var sb = new StringBuilder("Databases:" + Environment.NewLine);
                if (rdbSelectedDatabases.Checked)
                    Databases.ForEach(d => sb.AppendLine("\t" + d));
                else
                    sb.AppendLine("\t" + (rdbAllDatabases.Checked ? rdbAllDatabases.Text : rdbUserDatabases.Text));
                return sb.ToString();
            }
        }

        public override void Selected()
        {
            // Without an instance nothing is loaded and Databases keeps returning the names given.
            if (SQLInstance != null)
                FillItems();
            base.Selected();
        }

        /// <summary>
        /// Lists the items in the background; the list is filled when the worker completes.
        /// </summary>
        protected void FillItems()
        {
            if (getDatabasesWorker != null && getDatabasesWorker.IsBusy)
                getDatabasesWorker.CancelAsync();
            // Checks made in the loaded list are kept across a reload by saving them before the
            // list is cleared.
            if (m_filled)
                m_selectedDatabases = Databases;
            m_filled = false;
            lvDatabases.Items.Clear();
            lblProgress.Text = m_strProgressText;
            getDatabasesWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            getDatabasesWorker.DoWork += getDatabasesWorker_DoWork;
            getDatabasesWorker.RunWorkerCompleted += (s, e) =>
            {
                // Completion of a cancelled or replaced worker is dropped so an older list cannot
                // overwrite a newer one. DoWork never checks CancellationPending, so the
                // comparison with the current worker is what discards it.
                if (e.Cancelled || s != getDatabasesWorker)
                    return;
                // On error the message replaces the progress text, the list stays empty and
                // m_filled stays false, so Databases keeps returning the saved names.
                lblProgress.Text = e.Error != null ? e.Error.Message : string.Empty;
                if (e.Error == null)
                {
                    lvDatabases.Items.AddRange(((List<ListViewItem>)e.Result).ToArray());
                    m_filled = true;
                }
                // Raised after either outcome so the wizard rechecks IsValid.
                OnChanged();
            };
            getDatabasesWorker.RunWorkerAsync();
        }

        /// <summary>
        /// True once the list is loaded.
        /// </summary>
        public bool IsFilled
        {
            get { return m_filled; }
        }

        /// <summary>
        /// Runs on the worker thread, so it must not touch controls; connection failures reach the
        /// completion handler as e.Error.
        /// </summary>
        protected virtual void getDatabasesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var server = new ServerConnection(SQLInstance.Server) { IsWindowsAuthentication = SQLInstance.IsWindowsAuthentication, Login = SQLInstance.Login, Password = SQLInstance.Password };
            server.Connect();
            // Items are checked by exact, case-sensitive name match with the saved selection.
            e.Result = server.GetDatabases().Select(d => new ListViewItem(d.Name) { Tag = d, Checked = m_selectedDatabases.Contains(d.Name) }).ToList();
        }
    }
}
