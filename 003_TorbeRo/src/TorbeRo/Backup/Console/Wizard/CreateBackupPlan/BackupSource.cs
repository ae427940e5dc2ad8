using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// The files and folders to back up (local paths or network shares).
    /// </summary>
    public class BackupSource : WizardStep
    {
        private readonly ListBox lstItems = new ListBox { Name = "lstItems" };
        private readonly TextBox txtPath = new TextBox { Name = "txtPath" };
        private readonly Button btnAdd = new Button { Name = "btnAdd", Text = "Add" };
        private readonly Button btnRemove = new Button { Name = "btnRemove", Text = "Remove" };
        private readonly Label lblVss = new Label { Name = "lblVss", Visible = false, Text = "Files are read through a volume snapshot (VSS)." };
        private readonly Label lblShares = new Label { Name = "lblShares" };
        private List<string> usedShares = new List<string>();

        public BackupSource()
        {
            Title = "Backup source";
            Description = "Select the files and folders to back up.";
            txtPath.SetBounds(12, 12, 360, 22);
            btnAdd.SetBounds(380, 11, 80, 24);
            lstItems.SetBounds(12, 42, 360, 150);
            btnRemove.SetBounds(380, 42, 80, 24);
            lblShares.SetBounds(12, 198, 450, 20);
            lblVss.SetBounds(12, 220, 450, 20);
            Controls.AddRange(new Control[] { txtPath, btnAdd, lstItems, btnRemove, lblShares, lblVss });
            btnAdd.Click += (s, e) => AddPath(txtPath.Text.Trim());
            btnRemove.Click += (s, e) =>
            {
                if (lstItems.SelectedIndex >= 0)
                {
                    lstItems.Items.RemoveAt(lstItems.SelectedIndex);
                    OnChanged();
                }
            };
        }

        /// <summary>
        /// Adds an existing file or folder; false (and a message) for a path that does not exist.
        /// </summary>
        public bool AddPath(string path)
        {
            // An empty path is rejected before any file system check. The text box keeps the path
            // so it can be corrected.
            if (path.Length == 0 || !(File.Exists(path) || Directory.Exists(path)))
            {
                MessageBox.Show(this, string.Format("The path {0} does not exist.", path), Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // A path already listed is not added again but still counts as success, and the box is
            // cleared. The match is exact, so paths differing only in case are both kept.
            if (!lstItems.Items.Contains(path))
                lstItems.Items.Add(path);
            txtPath.Text = string.Empty;
            OnChanged();
            return true;
        }

        public PlanItems SelectedItems
        {
            get
            {
                var items = new PlanItems();
                // Only paths are returned; ExcludedItems is not applied here.
                foreach (string path in lstItems.Items)
                    items.Add(new PlanItem { Path = path });
                return items;
            }
            set
            {
                lstItems.Items.Clear();
                if (value != null)
                    foreach (PlanItem item in value)
                        lstItems.Items.Add(item.Path);
            }
        }

        /// <summary>
        /// Kept as given; this page neither shows nor edits it.
        /// </summary>
        public PlanItems ExcludedItems { get; set; }

        /// <summary>
        /// The shares other plans back up.
        /// </summary>
        public List<string> UsedShares
        {
            set
            {
                usedShares = value;
                // The value must not be null. An empty list clears the text.
                lblShares.Text = value.Count == 0 ? string.Empty : "Shares used by other plans: " + string.Join(", ", value);
            }
        }

        public bool ShowUseVSSWarning
        {
            // Evaluated only when set; adding or removing paths later does not update the warning.
            set { lblVss.Visible = value && IsNetworkShareOrMappedSelected; }
        }

        public List<string> SelectedNetworkSharesAndMappedDrives
        {
            get
            {
                var shares = new List<string>();
                foreach (string path in lstItems.Items)
                {
                    // Paths for which GetNetworkPath returns null are skipped, and each share is
                    // listed once.
                    string share = PathUtil.GetNetworkPath(path);
                    if (share != null && !shares.Contains(share))
                        shares.Add(share);
                }
                return shares;
            }
        }

        public bool IsShareFolderSelected
        {
            get
            {
                // Only UNC paths count here, unlike IsNetworkShareOrMappedSelected.
                foreach (string path in lstItems.Items)
                    if (PathUtil.IsUncPath(path))
                        return true;
                return false;
            }
        }

        public bool IsNetworkShareOrMappedSelected
        {
            // Rebuilds the full share list on every read.
            get { return SelectedNetworkSharesAndMappedDrives.Count > 0; }
        }

        public override bool IsValid
        {
            // At least one file or folder is required.
            get { return lstItems.Items.Count > 0; }
        }
    }
}
