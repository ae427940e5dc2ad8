using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.MSSQL;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.Console.Wizard.BackupDatabase
{
    /// <summary>
    /// The SQL Server instance of a plan and how to log on to it; Next is allowed only once a connection to it succeeds.
    /// </summary>
    public class DatabaseInstanceStep : WizardStep
    {
        private readonly ComboBox cmbInstance = new ComboBox { Name = "cmbInstance", Left = 150, Top = 10, Width = 300 };
        private readonly RadioButton rbWindows = new RadioButton { Name = "rbWindows", Text = "Windows authentication", Left = 12, Top = 40, Width = 300, Checked = true };
        private readonly RadioButton rbSql = new RadioButton { Name = "rbSql", Text = "SQL Server authentication", Left = 12, Top = 64, Width = 300 };
        private readonly TextBox txtLogin = new TextBox { Name = "txtLogin", Left = 150, Top = 90, Width = 200 };
        private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Left = 150, Top = 116, Width = 200, UseSystemPasswordChar = true };

        public DatabaseInstanceStep()
        {
            Title = "SQL Server instance";
            Description = "Select the SQL Server instance and how to log on to it.";
            Controls.AddRange(new Control[] { new Label { Text = "Instance:", Left = 12, Top = 13 }, cmbInstance, rbWindows, rbSql,
                new Label { Text = "Login:", Left = 30, Top = 93 }, txtLogin, new Label { Text = "Password:", Left = 30, Top = 119 }, txtPassword });
            cmbInstance.Items.AddRange(SqlServerHost.ListInstances().ToArray());
            // A remembered instance wins even if it is no longer listed; with none remembered and
            // nothing listed the text stays empty and the step is invalid.
            cmbInstance.Text = AppOptionsStore.Options.LastSelectedSqlInstance ?? (cmbInstance.Items.Count > 0 ? (string)cmbInstance.Items[0] : string.Empty);
            // The password box is not hooked because neither IsValid nor the summary reads it, so
            // an empty password still allows Next.
            foreach (Control c in new Control[] { cmbInstance, rbSql, txtLogin })
                c.TextChanged += (s, e) => OnChanged();
            rbSql.CheckedChanged += (s, e) => OnChanged();
        }

        protected override void OnChanged()
        {
            // Login and password boxes are usable only under SQL Server authentication; this also
            // runs when the radio choice flips.
            txtLogin.Enabled = txtPassword.Enabled = rbSql.Checked;
            base.OnChanged();
        }

        public ConnectionCredentials InstanceName
        {
            get
            {
                var credentials = new ConnectionCredentials(cmbInstance.Text.Trim());
                credentials.IsWindowsAuthentication = rbWindows.Checked;
                // Under Windows authentication Login and Password come back null, so text left in
                // the boxes is never passed on.
                credentials.Login = rbSql.Checked ? txtLogin.Text.Trim() : null;
                credentials.Password = rbSql.Checked ? txtPassword.Text : null;
                return credentials;
            }
            set
            {
                cmbInstance.Text = value.Server;
                (value.IsWindowsAuthentication ? rbWindows : rbSql).Checked = true;
                txtLogin.Text = value.Login;
                txtPassword.Text = value.Password;
            }
        }

        // The restore wizard's names: the instance restored to.
        public bool IsRestoreMode { get; set; }
        /// <summary>
        /// Each read builds new credentials from the controls, so later edits are not reflected in
        /// an earlier copy.
        /// </summary>
        public ConnectionCredentials Instance { get { return InstanceName; } set { InstanceName = value; } }

        public override bool IsValid
        {
            get { return cmbInstance.Text.Trim().Length > 0 && (rbWindows.Checked || txtLogin.Text.Trim().Length > 0); }
        }

        public override string SummaryText
        {
            get { return "SQL Server instance: " + cmbInstance.Text.Trim() + (rbSql.Checked ? " (login " + txtLogin.Text.Trim() + ")" : string.Empty); }
        }

        /// <summary>
        /// Tries the connection before the page is left; a failure is shown and keeps the page.
        /// </summary>
        public override void MovedForward(CancelEventArgs args)
        {
            ConnectionCredentials credentials = InstanceName;
            try
            {
                new ServerConnection(credentials.Server) { IsWindowsAuthentication = credentials.IsWindowsAuthentication, Login = credentials.Login, Password = credentials.Password }.Connect();
            }
            catch (Exception ex)
            {
                ErrorLogger.Error(ex.Message, ex);
                // Cancelling keeps the wizard on this page, and the early return skips the base
                // step.
                args.Cancel = true;
                ErrorReporter.ShowMessageBox(m_wizardForm, ex.Message);
                return;
            }
            base.MovedForward(args);
        }

        /// <summary>
        /// Remembers the instance for the next plan.
        /// </summary>
        public void SaveOptions()
        {
            // The trimmed text is saved even when empty.
            AppOptionsStore.Options.LastSelectedSqlInstance = cmbInstance.Text.Trim();
            AppOptionsStore.Save();
        }
    }
}
