/*
 * Lets the user pick an S3 storage account, loads that bucket's lifecycle configuration on a
 * background worker, and shows the bucket as a tree of nodes that can be checked and given a
 * transition in days. Form load, account changes and the custom-path checkbox all go through
 * selectStorageAccount_AccountChanged. That handler clears the tree, blocks the dialog and starts
 * the load worker. The load's completion builds an S3FolderListNode root, which pulls the rules it
 * matches out of m_currentConfiguration.Rules. OK gathers rules from the tree's top-level nodes
 * and hands them to the save worker, which applies them together with the unmatched rules; a
 * successful save closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

using TorbeRo.Backup.Console.Properties;
using TorbeRo.S3Client.Data;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Dialogs.ArchiveToGlacier
{
    [Obfuscation]
    public class ArchiveToGlacierSettings : BaseDialog
    {
        /// <summary>
        /// Account being edited; set on the UI thread before the load starts, then read by both
        /// workers.
        /// </summary>
        private S3Connection m_currentConnection = null;
        /// <summary>
        /// After a load, its Rules list holds only the rules that no tree node claimed.
        /// </summary>
        private LifecycleConfiguration m_currentConfiguration = null;
        /// <summary>
        /// Bucket used as the tree root's NodeData when the load completes.
        /// </summary>
        private CloudBucket m_currentBucket = null;
        /// <summary>
        /// Set by OK so that a successful save closes the dialog and FormClosing skips its
        /// confirmation; cleared when the save is cancelled or fails.
        /// </summary>
        private bool m_closeDialog = false;
        private bool m_needSave = false;
        /// <summary>
        /// Number of BrowserTree images before the shell icons are appended, so a shell icon's tree
        /// index is its own index plus this count. Every new dialog overwrites this static value.
        /// </summary>
        public static int CountOfBrowserTreeImages = 0;

        private IContainer components;
        private TorbeRo.Backup.Console.Controls.Account.SelectStorageAccount selectStorageAccount;
        private CheckBox chkShowCustomPath;
        private TreeView treeView;
        private TableLayoutPanel tableLayoutPanel;
        private PictureBox pictureBox;
        private LinkLabel linkLabel;
        private TorbeRo.Shared.Controls.NoteControl noteControl1;
        private BackgroundWorker backgroundLoadConfiguration;
        protected TorbeRo.Shared.Controls.BlockControl blockControl;
        private BackgroundWorker backgroundSaveConfiguration;
        private Panel accountPanel;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem mnuSetTransition;
        private TorbeRo.Shared.Controls.NoteControl noteContextMenu;

        public ArchiveToGlacierSettings()
        {
            InitializeComponent();

            // Limits the account list to S3 before the accounts are loaded, so only S3 accounts
            // can be selected.
            selectStorageAccount.CloudTypes = new List<string>() {"S3"};
            selectStorageAccount.LoadAccounts();

            // The count is read before the shell images are added; for example, with 5 BrowserTree
            // images the first shell icon lands at index 5.
            ImageList treeImages = Shared.Controls.BrowserTree.GetTreeImages();
            CountOfBrowserTreeImages = treeImages.Images.Count;

            foreach (Image image in ShellImageCache.GetSmallImageList().Images)
            {
                treeImages.Images.Add(image);
            }

            treeView.ImageList = treeImages;
            // The context menu and the Set Transition command look at the node's state image
            // index, which refers to this list.
            treeView.StateImageList = ShellImageCache.GetCheckImageList();

            // The dialog starts blocked, with OK disabled, until a load completes and calls
            // EnableDialog(true).
            blockControl.BringToFront();
            btnOK.Enabled = false;
            // The save's completion closes the dialog: Mono would apply the button's DialogResult before btnOK_Click.
            btnOK.DialogResult = DialogResult.None;
        }

        //*********************************************************************
        //
        // Method: EnableDialog
        //
        // Description: Enable or disable the dialog's controls
        //
        // Parameters:
        //	enable - True if dialog should be enabled
        //*********************************************************************
        private void EnableDialog(bool enable)
        {
            // While disabled, blockControl covers the controls and tab stops are turned off so
            // that keyboard focus cannot reach them.
            blockControl.Visible = !enable;
            selectStorageAccount.TabStop = enable;
            treeView.TabStop = enable;
            chkShowCustomPath.TabStop = enable;
            btnOK.Enabled = enable;
        }
        //*********************************************************************
        //
        // Method: ShowContextMenu
        //
        // Description: Shows context menu with the specified parameters
        //
        // Parameters:
        //	location - Location of the context menu
        //	e        - Mouse button
        //*********************************************************************
        private void ShowContextMenu(Point location, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            // Selecting the node first lets mnuSetTransition_Click act on the node the menu was
            // opened for.
            treeView.SelectedNode = e.Node;
            contextMenuStrip.Show(treeView, location);
        }

        private void selectStorageAccount_AccountChanged(object sender, EventArgs e)
        {
            // Ignores account changes while a load is running, because RunWorkerAsync on a busy
            // worker throws; the finished load then starts the chosen account's.
            if (backgroundLoadConfiguration.IsBusy)
            {
                return;
            }

            // The cast yields null for any account that is not an S3Connection; the tree is then
            // left empty and no load starts.
            m_currentConnection = selectStorageAccount.SelectedAccount as S3Connection;

            treeView.Nodes.Clear();

            if (m_currentConnection == null)
            {
                return;
            }

            EnableDialog(false);
            backgroundLoadConfiguration.RunWorkerAsync();
        }

        /// <summary>
        /// Forwards the expand to the node's own handler; this cast throws if the tree holds a node
        /// that is not an S3ObjectTreeNode.
        /// </summary>
        private void treeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            ((S3ObjectTreeNode)e.Node).OnBeforeExpand(sender, e);
        }

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                // The node is found from the current cursor position, converted to tree client
                // coordinates, rather than from the event arguments.
                Point mousePosition = Cursor.Position;

                //client point
                Point clientPoint = treeView.PointToClient(mousePosition);
                TreeNode currentNode = treeView.GetNodeAt(clientPoint);
                if (currentNode == null)
                {
                    return; // nothing there - do nothing
                }
                
                // select current node if it is not selected
                treeView.SelectedNode = currentNode;

                // If the selection change was cancelled elsewhere, for example in a BeforeSelect
                // handler, no menu is shown.
                if (treeView.SelectedNode != currentNode)
                {
                    return;
                }

                // The menu is offered only for nodes whose state image is 0 or 1; right-clicks on
                // other nodes fall through to the hit test below.
                if (treeView.SelectedNode.StateImageIndex == 0 ||
                    treeView.SelectedNode.StateImageIndex == 1)
                {
                    TreeNodeMouseClickEventArgs args = new TreeNodeMouseClickEventArgs(
                        treeView.SelectedNode, e.Button, 1, clientPoint.X, clientPoint.Y);

                    ShowContextMenu(args.Location, args);
                    return;
                }
            }

            // A click toggles a node only when it lands on the state image and the node has a Tag;
            // untagged nodes never toggle.
            TreeViewHitTestInfo info = treeView.HitTest(e.Location);
            if (info.Location == TreeViewHitTestLocations.StateImage && e.Node.Tag != null)
            {
                ((S3ObjectTreeNode)e.Node).ToggleState();
            }
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }
            
            // Space toggles the selected tagged node, just as a click on its state image does.
            if (e.KeyCode == Keys.Space)
            {
                if (treeView.SelectedNode.Tag != null)
                {
                    ((S3ObjectTreeNode)treeView.SelectedNode).ToggleState();
                }
            }
            else if (e.KeyCode == Keys.Apps || (e.Shift && e.KeyCode == Keys.F10))
            {
                if (treeView.SelectedNode.StateImageIndex == 0 ||
                    treeView.SelectedNode.StateImageIndex == 1)
                {
                    // Keyboard invocation has no mouse point, so the menu opens at the selected
                    // node's bottom-left corner.
                    TreeNodeMouseClickEventArgs args = new TreeNodeMouseClickEventArgs(
                        treeView.SelectedNode, MouseButtons.Right, 1, treeView.SelectedNode.Bounds.Left, treeView.SelectedNode.Bounds.Bottom);

                    ShowContextMenu(args.Location, args);
                }
            }

        }

        private void mnuSetTransition_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            if (treeView.SelectedNode.Tag == null)
            {
                return;
            }

            SetTransitionDialog dlg = new SetTransitionDialog();
            // The dialog opens with the node's current day count.
            dlg.Days = ((S3ObjectTreeNode)treeView.SelectedNode).TransitionDays;
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // A node not in state 1 is toggled before the days are stored on it.
            if (treeView.SelectedNode.StateImageIndex != 1)
            {
                ((S3ObjectTreeNode)treeView.SelectedNode).ToggleState();
            }

            ((S3ObjectTreeNode)treeView.SelectedNode).TransitionDays = dlg.Days;
        }

        private void chkShowCustomPath_CheckedChanged(object sender, EventArgs e)
        {
            // Reloads the whole tree, because IncludeFiles is applied only when the root node is
            // built after a load.
            this.selectStorageAccount_AccountChanged(this, EventArgs.Empty);
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BackgroundLauncher.LaunchInBackground("http://aws.amazon.com/glacier/");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Set before the save starts, so the save's completion closes the form and FormClosing
            // does not prompt.
            m_closeDialog = true;
            EnableDialog(false);

            // Prepare lifecycle rule and save it.
            List<LifecycleRule> lifecycleRules = new List<LifecycleRule>();

            foreach (S3ObjectTreeNode node in treeView.Nodes)
            {
                lifecycleRules.AddRange(node.GetLifecycleRules());
            }
            // The rules are passed as the worker argument, so the worker reads no tree nodes off
            // the UI thread.
            backgroundSaveConfiguration.RunWorkerAsync(lifecycleRules);

            // Keeps the dialog open until the save finishes.
            DialogResult = DialogResult.None;
        }

        private void backgroundLoadConfiguration_DoWork(object sender, DoWorkEventArgs e)
        {
            m_currentConfiguration = m_currentConnection.GetLifecycleConfiguration(null).DeepClone();
            m_currentBucket = m_currentConnection.GetBucket(m_currentConnection.Bucket);
            
            // Cancellation is checked only after both remote calls return; it does not interrupt
            // them.
            if (backgroundLoadConfiguration.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void backgroundLoadConfiguration_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // Once the form is no longer visible, the result is dropped and no control is touched.
            if (!this.Visible)
            {
                return;
            }
            // Re-enables the dialog on every outcome, including cancellation and error.
            EnableDialog(true);
            if (e.Cancelled)
            {
                return;
            }

            // An account change made during the load was ignored, so the load for the newly chosen
            // account starts here. This check comes before the error check, so a failure of the
            // outdated load is not reported.
            if (selectStorageAccount.SelectedAccount as S3Connection != m_currentConnection)
            {
                selectStorageAccount_AccountChanged(this, EventArgs.Empty);
                return;
            }

            if (e.Error != null)
            {
                ErrorLogger.LogError("Load lifecycle configuration error", e.Error);
                ErrorForm.ShowError(this, e.Error.Message, e.Error);
                return;
            }

            S3FolderListNode root = new S3FolderListNode();
            root.NodeData = m_currentBucket;
            root.IncludeFiles = chkShowCustomPath.Checked;
            // Passed by ref so the root can take out the rules it matches; what stays in Rules is
            // what the save re-adds unchanged.
            root.ExtractMatchingRules(ref m_currentConfiguration.Rules);

            treeView.Nodes.Clear();
            treeView.Nodes.Add(root);

        }

        private void ArchiveToGlacierSettings_Load(object sender, EventArgs e)
        {
            selectStorageAccount_AccountChanged(this, EventArgs.Empty);
        }

        private void ArchiveToGlacierSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks for confirmation only when the close did not come from a finished OK and
            // m_needSave is set; answering No cancels the close.
            if (!m_closeDialog && m_needSave)
            {
                if (MessageBox.Show(this, Resources.strDoYouReallyWantToCloseDialog, Text,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // CancelAsync only flags the worker. Its completion handler then sees an invisible
            // form and returns.
            if (backgroundLoadConfiguration.IsBusy)
            {
                backgroundLoadConfiguration.CancelAsync();
            }

            if (backgroundSaveConfiguration.IsBusy)
            {
                backgroundSaveConfiguration.CancelAsync();
            }
        }

        private void backgroundSaveConfiguration_DoWork(object sender, DoWorkEventArgs e)
        {
            // Saves the rules not matched to tree nodes together with the ones built from the tree.
            var remainingRules = m_currentConfiguration.Rules;
            // The applied list is the unmatched rules followed by the tree's rules; for example, 2
            // unmatched plus 3 from the tree applies 5.
            List<LifecycleRule> rules = new List<LifecycleRule>(remainingRules);
            rules.AddRange(e.Argument as List<LifecycleRule>);
            m_currentConfiguration.Rules = rules;
            try
            {
                m_currentConnection.ApplyLifecycleConfiguration(m_currentConfiguration, null);
            }
            finally
            {
                // Restoring the unmatched list means that pressing OK again after a failed save
                // does not apply the tree's rules twice.
                m_currentConfiguration.Rules = remainingRules;
            }
        }

        private void backgroundSaveConfiguration_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!this.Visible)
            {
                return;
            }
            EnableDialog(true);

            // After a cancelled or failed save the dialog stays open, and clearing m_closeDialog
            // makes a later close prompt again.
            if (e.Cancelled)
            {
                m_closeDialog = false;
                return;
            }

            if (e.Error != null)
            {
                ErrorLogger.LogError("SaveLifecycleConfiguration", e.Error);
                ErrorForm.ShowError(this, e.Error.Message, e.Error);
                m_closeDialog = false;
                return;
            }

            if (m_closeDialog)
            {
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns contextMenuStrip, so the menu is disposed here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires the handlers above: the worker events, the tree's mouse
        /// and key events, account change, Load and FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ArchiveToGlacierSettings));
            this.selectStorageAccount = new TorbeRo.Backup.Console.Controls.Account.SelectStorageAccount();
            this.chkShowCustomPath = new CheckBox();
            this.treeView = new TreeView();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.pictureBox = new PictureBox();
            this.linkLabel = new LinkLabel();
            this.noteControl1 = new TorbeRo.Shared.Controls.NoteControl();
            this.backgroundLoadConfiguration = new BackgroundWorker();
            this.blockControl = new TorbeRo.Shared.Controls.BlockControl();
            this.backgroundSaveConfiguration = new BackgroundWorker();
            this.accountPanel = new Panel();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.mnuSetTransition = new ToolStripMenuItem();
            this.noteContextMenu = new TorbeRo.Shared.Controls.NoteControl();
            this.ButtonsPanel.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.accountPanel.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // bottomLine
            // 
            resources.ApplyResources(this.bottomLine, "bottomLine");
            // 
            // ButtonsPanel
            // 
            resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");
            // 
            // selectStorageAccount
            // 
            this.selectStorageAccount.IsShowLastUpdateDate = false;
            resources.ApplyResources(this.selectStorageAccount, "selectStorageAccount");
            this.selectStorageAccount.Name = "selectStorageAccount";
            this.selectStorageAccount.AccountChanged += new EventHandler(this.selectStorageAccount_AccountChanged);
            // 
            // chkShowCustomPath
            // 
            resources.ApplyResources(this.chkShowCustomPath, "chkShowCustomPath");
            this.chkShowCustomPath.Name = "chkShowCustomPath";
            this.chkShowCustomPath.UseVisualStyleBackColor = true;
            this.chkShowCustomPath.CheckedChanged += new EventHandler(this.chkShowCustomPath_CheckedChanged);
            // 
            // treeView
            // 
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.Name = "treeView";
            this.treeView.AfterExpand += new TreeViewEventHandler(this.treeView_AfterExpand);
            this.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            this.treeView.KeyDown += new KeyEventHandler(this.treeView_KeyDown);
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.pictureBox, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.linkLabel, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.noteControl1, 1, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // pictureBox
            // 
            this.pictureBox.Image = Resources.ice_32;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.tableLayoutPanel.SetRowSpan(this.pictureBox, 2);
            this.pictureBox.TabStop = false;
            // 
            // linkLabel
            // 
            resources.ApplyResources(this.linkLabel, "linkLabel");
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.TabStop = true;
            this.linkLabel.UseCompatibleTextRendering = true;
            this.linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // noteControl1
            // 
            this.noteControl1.BackColor = Color.Transparent;
            resources.ApplyResources(this.noteControl1, "noteControl1");
            this.noteControl1.Name = "noteControl1";
            this.noteControl1.TabStop = false;
            // 
            // backgroundLoadConfiguration
            // 
            this.backgroundLoadConfiguration.WorkerSupportsCancellation = true;
            this.backgroundLoadConfiguration.DoWork += new DoWorkEventHandler(this.backgroundLoadConfiguration_DoWork);
            this.backgroundLoadConfiguration.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundLoadConfiguration_RunWorkerCompleted);
            // 
            // blockControl
            // 
            resources.ApplyResources(this.blockControl, "blockControl");
            this.blockControl.BackColor = SystemColors.Control;
            this.blockControl.Cursor = Cursors.WaitCursor;
            this.blockControl.Name = "blockControl";
            this.blockControl.TextAlignment = ContentAlignment.MiddleCenter;
            // 
            // backgroundSaveConfiguration
            // 
            this.backgroundSaveConfiguration.WorkerSupportsCancellation = true;
            this.backgroundSaveConfiguration.DoWork += new DoWorkEventHandler(this.backgroundSaveConfiguration_DoWork);
            this.backgroundSaveConfiguration.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundSaveConfiguration_RunWorkerCompleted);
            // 
            // accountPanel
            // 
            this.accountPanel.Controls.Add(this.selectStorageAccount);
            resources.ApplyResources(this.accountPanel, "accountPanel");
            this.accountPanel.Name = "accountPanel";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.mnuSetTransition});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // mnuSetTransition
            // 
            this.mnuSetTransition.Name = "mnuSetTransition";
            resources.ApplyResources(this.mnuSetTransition, "mnuSetTransition");
            this.mnuSetTransition.Click += new EventHandler(this.mnuSetTransition_Click);
            // 
            // noteContextMenu
            // 
            this.noteContextMenu.BackColor = Color.Transparent;
            resources.ApplyResources(this.noteContextMenu, "noteContextMenu");
            this.noteContextMenu.Name = "noteContextMenu";
            this.noteContextMenu.TabStop = false;
            // 
            // ArchiveToGlacierSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.accountPanel);
            this.Controls.Add(this.blockControl);
            this.Controls.Add(this.noteContextMenu);
            this.Controls.Add(this.chkShowCustomPath);
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.Name = "ArchiveToGlacierSettings";
            this.FormClosing += new FormClosingEventHandler(this.ArchiveToGlacierSettings_FormClosing);
            this.Load += new EventHandler(this.ArchiveToGlacierSettings_Load);
            this.Controls.SetChildIndex(this.tableLayoutPanel, 0);
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.Controls.SetChildIndex(this.chkShowCustomPath, 0);
            this.Controls.SetChildIndex(this.noteContextMenu, 0);
            this.Controls.SetChildIndex(this.blockControl, 0);
            this.Controls.SetChildIndex(this.accountPanel, 0);
            this.Controls.SetChildIndex(this.treeView, 0);
            this.ButtonsPanel.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.accountPanel.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
