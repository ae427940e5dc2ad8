using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// The volumes a system image backup takes; at least one must be checked.
    /// </summary>
    public class BackupSubjectsStep : WizardStep
    {
        private readonly CheckedListBox lstVolumes = new CheckedListBox { Name = "lstVolumes", Left = 12, Top = 12, Width = 440, Height = 220, CheckOnClick = true };
        private readonly WindowsBackupManager m_manager = new WindowsBackupManager();
        private List<string> m_subjects = new List<string>();

        public BackupSubjectsStep()
        {
            Title = "Volumes";
            Description = "Select the volumes to back up.";
            Controls.Add(lstVolumes);
            // ItemCheck fires before the check state changes, so CheckedItems still holds the old
            // set here. BeginInvoke runs OnChanged after the change is applied. BeginInvoke needs
            // a window handle, so changes made before the handle exists are not posted.
            lstVolumes.ItemCheck += (s, e) => { if (IsHandleCreated) BeginInvoke((Action)OnChanged); };
        }

        public WindowsBackupManager GetBackupManager()
        {
            return m_manager;
        }

        /// <summary>
        /// The volumes listed, with what they are (system, critical); the target page keeps its folder off them.
        /// </summary>
        public List<WindowsVolume> GetSourceOptions()
        {
            // Each listed name is looked up among the manager's volumes. An entry is null when no
            // volume has that name, which the target page's check skips.
            return lstVolumes.Items.Cast<string>().Select(n => m_manager.GetVolumes().Find(v => v.Name == n)).ToList();
        }

        public void SetSubjects(List<string> subjects)
        {
            // A null list becomes empty, so LoadSubjects can test membership without a null check.
            m_subjects = subjects ?? new List<string>();
        }

        public void LoadSubjects()
        {
            lstVolumes.Items.Clear();
            foreach (WindowsVolume volume in m_manager.GetVolumes())
                lstVolumes.Items.Add(volume.Name, m_subjects.Contains(volume.Name, StringComparer.OrdinalIgnoreCase));
            // Raised once after the list is rebuilt, so validity reflects the loaded check states.
            OnChanged();
        }

        public List<string> GetSelectedSubjects()
        {
            return lstVolumes.CheckedItems.Cast<string>().ToList();
        }

        public override bool IsValid
        {
            get { return lstVolumes.CheckedItems.Count > 0; }
        }

        public override string SummaryText
        {
            get { return "Volumes: " + string.Join(", ", GetSelectedSubjects()); }
        }
    }
}
