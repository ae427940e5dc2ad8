/*
 * A wizard step that lists one selectable item per storage provider and tracks which one the user
 * picked. LoadAccounts fills the panel according to feature flags, orders it, preselects a default
 * and then applies the saved default account. The Connection property reads the selected item and
 * writes a connection into the matching item. Items are found by a name made from the cloud type's
 * text, and because they are docked to the top, z-order decides their position on screen. Item
 * change events go through CtrlOnChanged, which keeps one item selected and raises StorageChanged
 * for outside listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Base;
using TorbeRo.Backup.Console.Properties;

namespace TorbeRo.Backup.Console.Wizard.Common
{
    public class SelectStorage : WizardStep
    {
        /// <summary>
        /// The event is private; outside code subscribes and unsubscribes only through the two
        /// methods below, and it is raised after the step's own OnChanged.
        /// </summary>
        private event EventHandler StorageChanged;

        public void AddStorageChanged(EventHandler handler)
        {
            StorageChanged += handler;
        }

        public void RemoveStorageChanged(EventHandler handler)
        {
            StorageChanged -= handler;
        }

        [Localizable(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseConnection Connection
        {
            // Returns the connection of the first selected item in panel order, or null when none
            // is selected.
            get
            {
                foreach (SelectStorageItem item in panelAccounts.Controls)
                {
                    if (item.IsSelected())
                    {
                        return item.Connection;
                    }
                }

                return null;
            }

            set
            {
                // Null is ignored and keeps the current selection.
                if (value == null)
                {
                    return;
                }

                // Items are re-sorted before the chosen item is sent to the back, which with top
                // docking places it first in the list.
                SortControls();
                // The provider descriptor for the connection's runtime type gives the cloud type,
                // whose text is the matching item's name.
                CloudType cloudType = CloudProviderRegistry.GetDescriptorMap()[value.GetType()].CloudType;
                SelectStorageItem ctrl = null;
                // SGConnection values get no item, so ctrl stays null and the setter returns
                // without changing anything.
                if (!(value is SGConnection))
                {
                    ctrl = panelAccounts.Controls[cloudType.ToString()] as SelectStorageItem;
                }

                if (ctrl == null)
                {
                    return;
                }

                ctrl.Select(true);
                ctrl.Connection = value;
                ctrl.SendToBack();
            }
        }

        public bool IsLocalBackup
        {
            set
            {
                // Does nothing when no file system item exists, as when local backup mode is off
                // during LoadAccounts.
                SelectStorageItem ctrl = panelAccounts.Controls[CloudType.FileSystem.ToString()] as SelectStorageItem;
                if (ctrl == null)
                {
                    return;
                }

                // Only true selects the local item and moves it to the top of the list; false
                // leaves the selection as it is.
                if (value)
                {
                    ctrl.Select(true);
                    ctrl.SendToBack();
                }
            }
        }

        /// <summary>
        /// Reflects the checkbox, which the designer sets to checked.
        /// </summary>
        public bool UseConnectionAsDefault
        {
            get { return chkUseAccountAsDefault.Checked; }
        }

        /// <summary>
        /// Hiding the checkbox also removes the panel border; showing it again does not restore the
        /// border.
        /// </summary>
        public bool ShowCheckBoxUseAsDefault
        {
            set
            {
                chkUseAccountAsDefault.Visible = value;
                if (!value)
                {
                    panelAccounts.BorderStyle = BorderStyle.None;
                }
            }
        }

        /// <summary>
        /// The step is valid as soon as any item reports valid, whether or not that item is the
        /// selected one.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                foreach (SelectStorageItem item in panelAccounts.Controls)
                {
                    if (item.IsValid())
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The bucket line is written only when a bucket is set and uses the container wording for
        /// Azure, while the backup prefix line is always written, each ending in a newline.
        /// </summary>
        public override string SummaryText
        {
            get
            {
                string s = String.Empty;
                if (!String.IsNullOrEmpty(Connection.Bucket))
                {
                    string bucketName = Resources.strBucketName;
                    if (Connection.GetType() == typeof(AzureConnection))
                    {
                        bucketName = Resources.strContainerName;
                    }

                    s += string.Format(bucketName, Connection.Bucket) + Environment.NewLine;
                }

                s += string.Format(Resources.strBackupPrefix, Connection.BackupPath) + Environment.NewLine;
                return s;
            }
        }

        public SelectStorage()
        {
            // The account list is built as soon as the designer controls exist.
            InitializeComponent();
            LoadAccounts();
        }

        public void LoadAccounts()
        {
            // Clearing first lets the method be called again to rebuild the list without duplicate
            // items.
            panelAccounts.Controls.Clear();
            SuspendLayout();
            // Local storage is offered only in local backup mode, and the restore wizard gets no
            // cloud providers from this method.
            if (FeatureFlags.IsLocalBackupMode())
            {
                AddAccount(typeof(FileSystemConnection));
            }

            if (!FeatureFlags.IsRestoreWizard())
            {
                // Azure mode adds OpenStack and Azure instead of the S3 set, and Amazon is never
                // added.
                if (FeatureFlags.IsWindowsAzureMode())
                {
                    AddAccount(typeof(OpenStackConnection));
                    AddAccount(typeof(AzureConnection));
                }
                else
                {
                    AddAccount(typeof(S3Connection));
                    if (!Backup.Product.Resources.OnlyS3AndAzure)
                    {
                        AddAccount(typeof(DunkelConnection));
                        AddAccount(typeof(WalrusConnection));
                        AddAccount(typeof(ScalityConnection));
                        AddAccount(typeof(TiscaliConnection));
                        AddAccount(typeof(HostEuropeConnection));
                        AddAccount(typeof(DreamObjectsConnection));
                        AddAccount(typeof(SeewebConnection));
                        AddAccount(typeof(ConnectriaConnection));
                        AddAccount(typeof(OpenStackConnection));
                        AddAccount(typeof(RackspaceConnection));
                        AddAccount(typeof(ClodoConnection));
                        AddAccount(typeof(HPCloudConnection));
                        AddAccount(typeof(HaylixConnection));
                        AddAccount(typeof(GreenQloudConnection));
                        AddAccount(typeof(GlacierConnection));
                        AddAccount(typeof(ConstantConnection));
                        AddAccount(typeof(CloudianConnection));
                        AddAccount(typeof(HitachiConnection));
                        AddAccount(typeof(ArubaCloudConnection));
                        AddAccount(typeof(FTPConnection));
                        AddAccount(typeof(SFTPConnection));
                        AddAccount(typeof(GoogleConnection));
                        AddAccount(typeof(GoogleDriveConnection));
                        AddAccount(typeof(MezeoConnection));
                        AddAccount(typeof(S3CompatibleConnection));
                        AddAccount(typeof(HavenCoConnection));
                        AddAccount(typeof(SoftLayerConnection));
                        AddAccount(typeof(ThinkOnConnection));
                        AddAccount(typeof(CloudWattConnection));
                        AddAccount(typeof (IDCFrontierConnection));
                        if (FeatureFlags.IsS3Edition())
                        {
                            AddAccount(typeof(DedupConnection));
                        }
                        AddAccount(typeof(S3ChineseConnection));
                        AddAccount(typeof(GlacierChineseConnection));
                        AddAccount(typeof(DDNConnection));
                        AddAccount(typeof(QNAPConnection));
                        AddAccount(typeof (HPHelionConnection));
                    }

                    // Azure is added even when OnlyS3AndAzure limits the list to S3 and Azure.
                    AddAccount(typeof(AzureConnection));
                    
                }
            }

            // Azure mode keeps insertion order instead of sorting.
            if (!FeatureFlags.IsWindowsAzureMode())
            {
                SortControls();
            }

            // Items are added hidden and only made visible here, inside the suspended layout, so
            // the panel lays out once on ResumeLayout.
            foreach (SelectStorageItem item in panelAccounts.Controls)
            {
                item.Visible = true;
                item.UpdateControlVisibility();
            }

            ResumeLayout();
            if (!FeatureFlags.IsRestoreWizard())
            {
                if (FeatureFlags.IsWindowsAzureMode())
                {
                    // BringToFront moves the file system item to the front of the z-order, which
                    // with top docking places it below the other items.
                    panelAccounts.Controls[CloudType.FileSystem.ToString()].BringToFront();
                    ((SelectStorageItem)panelAccounts.Controls[CloudType.WindowsAzure.ToString()]).Select(true);
                }
                else
                {
                    ((SelectStorageItem)panelAccounts.Controls[CloudType.Amazon.ToString()]).Select(true);
                }
            }

            // A saved default account replaces the preselection above through the Connection
            // setter; when the setter gets null or finds no matching item, the earlier
            // preselection stays.
            Connection = EngineSettings.Instance.GetAccountByID(AppOptionsStore.GetSettings().DefaultStorageAccount);
        }

        /// <summary>
        /// Orders items by Priority, highest first, then by CompareProviders, and calls
        /// BringToFront on each in that order. Each call pushes earlier items back, so with top
        /// docking the first sorted item ends up at the top of the panel. Example: priorities 2 and
        /// 1 compare to a positive value, which is negated to -1, so the priority 2 item sorts
        /// first.
        /// </summary>
        private void SortControls()
        {
            // Items are copied to a list first because BringToFront reorders
            // panelAccounts.Controls.
            List<Control> controls = new List<Control>();
            foreach (Control control in panelAccounts.Controls)
            {
                controls.Add(control);
            }

            Comparison<Control> comparison = (Control x, Control y) =>
                {
                    int defaultRes = ((SelectStorageItem)x).Priority.CompareTo(((SelectStorageItem)y).Priority);
                    if (defaultRes != 0)
                    {
                        return (-1) * defaultRes;
                    }

                    return CloudProviderRegistry.CompareProviders(((SelectStorageItem)x).Cloud, ((SelectStorageItem)y).Cloud);
                };

            controls.Sort(comparison);

            foreach (Control control in controls)
            {
                control.BringToFront();
            }
        }

        public void HideLocalAccount()
        {
            HideAccount(CloudType.FileSystem);
        }

        /// <summary>
        /// Hides every item, then shows, refreshes and selects only the file system item if one
        /// exists.
        /// </summary>
        public void ShowLocalAccountOnly()
        {
            foreach (SelectStorageItem item in panelAccounts.Controls)
            {
                item.Visible = false;
            }

            SelectStorageItem fileSystemCtrl = panelAccounts.Controls[CloudType.FileSystem.ToString()] as SelectStorageItem;
            if (fileSystemCtrl == null)
            {
                return;
            }

            fileSystemCtrl.Visible = true;
            fileSystemCtrl.UpdateControlVisibility();
            fileSystemCtrl.Select(true);
        }

        /// <summary>
        /// Hides the item of the given cloud type; if it was selected, Select(true) is called on
        /// each item that is still visible, in panel order.
        /// </summary>
        public void HideAccount(CloudType cloudType)
        {
            SelectStorageItem ctrl = panelAccounts.Controls[cloudType.ToString()] as SelectStorageItem;
            if (ctrl == null)
            {
                return;
            }

            ctrl.Visible = false;
            if (ctrl.IsSelected())
            {
                foreach (SelectStorageItem item in panelAccounts.Controls)
                {
                    if (item.Visible)
                    {
                        item.Select(true);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a hidden item from the connection type's provider descriptor, docks it to the
        /// top and routes its change events to this step; LoadAccounts makes it visible later.
        /// </summary>
        private SelectStorageItem AddAccount(Type connectionType)
        {
            CloudProviderRegistry.ProviderDescriptor connectionMapItem = CloudProviderRegistry.GetDescriptorMap()[connectionType];
            SelectStorageItem ctrl = new SelectStorageItem();
            ctrl.Visible = false;
            ctrl.Init(connectionMapItem);
            panelAccounts.Controls.Add(ctrl);
            ctrl.Dock = DockStyle.Top;
            ctrl.OnChanged += CtrlOnChanged;
            ctrl.OnWaChanged += CtrlOnWaChanged;
            return ctrl;
        }

        /// <summary>
        /// Only a change that leaves the sender selected is handled; it then deselects every other
        /// item so that one selection remains.
        /// </summary>
        private void CtrlOnChanged(object sender, EventArgs e)
        {
            SelectStorageItem ctrl = sender as SelectStorageItem;
            if (ctrl == null)
            {
                return;
            }

            if (!ctrl.IsSelected())
            {
                return;
            }

            foreach (SelectStorageItem item in panelAccounts.Controls)
            {
                if (item != ctrl)
                {
                    item.Select(false);
                }
            }

            // In the restore wizard, picking local storage with no file system account opens
            // account creation first.
            if (FeatureFlags.IsRestoreWizard() && ctrl.Name == CloudType.FileSystem.ToString() && ctrl.IsSelected() &&
                EngineSettings.Instance.GetFileSystemConnection() == null)
            {
                ErrorReporter.CreateAccountFor(CloudType.FileSystem);
                // If the user did not create the account, the local item is deselected.
                if (EngineSettings.Instance.GetFileSystemConnection() == null)
                {
                    ctrl.Select(false);
                }
                else
                {
                    ctrl.UpdateControlVisibility();
                }
            }

            OnChanged();
            if (StorageChanged != null)
            {
                StorageChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// OnWaChanged events skip selection handling and only notify the step and StorageChanged
        /// listeners.
        /// </summary>
        private void CtrlOnWaChanged(object sender, EventArgs e)
        {
            OnChanged();
            if (StorageChanged != null)
            {
                StorageChanged(this, EventArgs.Empty);
            }
        }

        #region - Code -

        #region - Designer -

        private IContainer components;
        private CheckBox chkUseAccountAsDefault;
        private Panel panelAccounts;

        /// <summary>
        /// Designer components are disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the default checkbox starts checked and the panel starts with a single
        /// border, while texts and positions come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectStorage));
            chkUseAccountAsDefault = new CheckBox();
            panelAccounts = new Panel();
            SuspendLayout();
            resources.ApplyResources(chkUseAccountAsDefault, "chkUseAccountAsDefault");
            chkUseAccountAsDefault.Checked = true;
            chkUseAccountAsDefault.CheckState = CheckState.Checked;
            chkUseAccountAsDefault.Name = "chkUseAccountAsDefault";
            chkUseAccountAsDefault.UseVisualStyleBackColor = true;
            resources.ApplyResources(panelAccounts, "panelAccounts");
            panelAccounts.BorderStyle = BorderStyle.FixedSingle;
            panelAccounts.Name = "panelAccounts";
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelAccounts);
            Controls.Add(chkUseAccountAsDefault);
            Name = "SelectStorage";
            ResumeLayout(false);
        }
        #endregion

        #endregion
    }
}
