using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine.WindowsServer;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// Where the system image is written before it is stored: a temporary folder, or a local folder that is not on a
    /// volume being backed up.
    /// </summary>
    public class BackupTargetStep : WizardStep
    {
        private readonly RadioButton rbTemporary = new RadioButton { Name = "rbTemporary", Text = "A temporary folder", Left = 12, Top = 12, Width = 400, Checked = true };
        private readonly RadioButton rbLocal = new RadioButton { Name = "rbLocal", Text = "This local folder:", Left = 12, Top = 40, Width = 150 };
        private readonly TextBox txtPath = new TextBox { Name = "txtPath", Left = 170, Top = 40, Width = 280 };
        private List<WindowsVolume> m_volumes = new List<WindowsVolume>();
        private List<string> m_subjects = new List<string>();

        public BackupTargetStep()
        {
            Title = "Backup target";
            Description = "Specify where the image is written before it is stored.";
            Controls.AddRange(new Control[] { rbTemporary, rbLocal, txtPath });
            // Only rbLocal is watched, because the two buttons share a container and change
            // together.
            rbLocal.CheckedChanged += (s, e) => OnChanged();
            txtPath.TextChanged += (s, e) => OnChanged();
        }

        public void SetBackupManager(WindowsBackupManager manager)
        {
        }

        public void SetSourceOptions(List<WindowsVolume> volumes)
        {
            // The list is kept, not copied, so IsValid sees the list as it is when it is
            // evaluated.
            m_volumes = volumes;
        }

        public void SetSubjects(List<string> subjects)
        {
            m_subjects = subjects;
        }

        public WindowsBackupTargets GetBackupTarget()
        {
            return rbLocal.Checked ? WindowsBackupTargets.LocalDiscSpace : WindowsBackupTargets.TemporaryFolder;
        }

        /// <summary>
        /// Checking one radio button clears the other, since both sit in the same container.
        /// </summary>
        public void SetBackupTarget(WindowsBackupTargets target)
        {
            (target == WindowsBackupTargets.LocalDiscSpace ? rbLocal : rbTemporary).Checked = true;
        }

        public string GetTargetPath()
        {
            // Empty when the temporary folder is chosen, even if a path was typed.
            return rbLocal.Checked ? txtPath.Text.Trim() : string.Empty;
        }

        public void SetTargetPath(string path)
        {
            txtPath.Text = path;
        }

        /// <summary>
        /// A local folder must be given and must not lie in a volume being backed up.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // A temporary folder needs no checks.
                if (!rbLocal.Checked)
                    return true;
                string path = txtPath.Text.Trim();
                // Both sides end in a separator, so only whole folder names match. With a folder
                // of X:\Data, the path X:\Data2\img becomes X:\Data2\img\, which does not start
                // with X:\Data\. The path X:\Data\img does match. A relative path is resolved
                // against the current directory. Subject names are compared exactly here.
                return path.Length > 0 && !m_volumes.Exists(v => v != null && v.Folder != null && m_subjects.Contains(v.Name)
                    && (Path.GetFullPath(path) + Path.DirectorySeparatorChar).StartsWith(v.Folder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase));
            }
        }

        public override string SummaryText
        {
            get { return "Image written to: " + (rbLocal.Checked ? txtPath.Text.Trim() : "a temporary folder"); }
        }
    }
}
