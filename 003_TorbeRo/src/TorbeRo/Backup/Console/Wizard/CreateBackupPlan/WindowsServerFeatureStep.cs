using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// Shown when the Windows Server Backup feature is missing: it installs it; Next waits until it is installed.
    /// </summary>
    public class WindowsServerFeatureStep : WizardStep
    {
        /// <summary>
        /// A failed install is shown in a message box instead of being thrown. OnChanged runs in
        /// both cases, so IsValid is read again and Next follows whether the feature is now
        /// installed.
        /// </summary>
        private readonly Button btnInstall = new Button { Name = "btnInstall", Text = "Install the feature", Left = 12, Top = 60, Width = 200 };
        private WindowsBackupManager m_manager;

        public WindowsServerFeatureStep()
        {
            Title = "Windows Server Backup";
            Description = "The Windows Server Backup feature is needed for a system image backup.";
            Controls.AddRange(new Control[] { new Label { Text = "The Windows Server Backup feature is not installed on this computer.", Left = 12, Top = 12, Width = 450 }, btnInstall });
            btnInstall.Click += (s, e) =>
            {
                try { m_manager.InstallFeature(); }
                catch (Exception ex) { ErrorReporter.ShowMessageBox(m_wizardForm, ex.Message); }
                OnChanged();
            };
        }

        public void SetBackupManager(WindowsBackupManager manager)
        {
            m_manager = manager;
        }

        public override bool IsValid
        {
            // False until SetBackupManager has been called, so Next stays off without a manager.
            get { return m_manager != null && m_manager.IsFeatureInstalled(); }
        }
    }
}
