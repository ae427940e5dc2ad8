using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Account
{
    /// <summary>
    /// A list of the stored accounts of the given kinds (the connection class name less "Connection", "S3" for
    /// Amazon S3); AccountChanged follows the choice.
    /// </summary>
    public class SelectStorageAccount : UserControl
    {
        private readonly ComboBox cboAccounts = new ComboBox { Name = "cboAccounts", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "DisplayName" };

        public SelectStorageAccount()
        {
            Height = 24;
            // Fires for selections made by LoadAccounts as well as for selections made by the
            // user.
            cboAccounts.SelectedIndexChanged += (s, e) => AccountChanged?.Invoke(this, EventArgs.Empty);
            Controls.Add(cboAccounts);
        }

        public event EventHandler AccountChanged;

        public List<string> CloudTypes { get; set; } = new List<string>();

        public bool IsShowLastUpdateDate { get; set; }

        public BaseConnection SelectedAccount
        {
            get { return cboAccounts.SelectedItem as BaseConnection; }
            set { cboAccounts.SelectedItem = value; }
        }

        public void LoadAccounts()
        {
            cboAccounts.Items.Clear();
            foreach (BaseConnection account in EngineSettings.Instance.Accounts)
            {
                // An empty CloudTypes lists every account. Otherwise the class name less
                // "Connection" must be listed, e.g. S3Connection matches "S3".
                if (CloudTypes.Count == 0 || CloudTypes.Contains(account.GetType().Name.Replace("Connection", string.Empty)))
                {
                    cboAccounts.Items.Add(account);
                }
            }
            // The first matching account is selected. With no match, SelectedAccount stays null.
            if (cboAccounts.Items.Count > 0)
            {
                cboAccounts.SelectedIndex = 0;
            }
        }
    }
}
