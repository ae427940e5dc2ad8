/*
 * Collects a server, login and password, then connects on a background worker shown through a
 * modal progress form. The worker builds a VMwareConnection, asks whether the server is a vCenter
 * and loads its hosts. For a backup against a vCenter it also maps each machine name to its host
 * and records each host's socket count. The connection, host list and vCenter flag are written by
 * the worker and read on the UI thread after the form closes. In restore mode against a vCenter a
 * host drop-down is shown and the user must pick a host. In edit mode the plan's host is
 * preselected and matched again after reconnecting. Plan must be set before IsVCenter, IsEditMode
 * or any navigation is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Base.StreamImpl;
using TorbeRo.Wizard;

namespace TorbeRo.Backup.Console.Wizard.VMWareBackup
{
    [Obfuscation(Exclude = true, Feature = "rename")]
    public partial class SelectHost : WizardStep
    {
        /// <summary>
        /// Replaced by the worker's result and bound as cmbHosts.DataSource by FillHosts.
        /// </summary>
        private List<HostInfo> m_hosts = new List<HostInfo>();
        /// <summary>
        /// Machine name to host name. It is filled only for a backup against a vCenter, and a name
        /// found on several hosts keeps the last host enumerated.
        /// </summary>
        private readonly Dictionary<string, string> m_machineHosts = new Dictionary<string, string>();
        private readonly Dictionary<string, int> m_hostSockets = new Dictionary<string, int>();
        /// <summary>
        /// Starts signalled. FillHosts resets it and a timer sets it again, and the worker waits on
        /// it before it returns.
        /// </summary>
        private readonly ManualResetEvent m_pauseWorker = new ManualResetEvent(true);
        private bool m_isRestoreMode;
        private bool m_isResetPassword;
        private bool m_hostsFilled;
        private PlanWrapper m_planWrapper;
        private VMwareConnection m_vmInstanceWrapper;
        /// <summary>
        /// Null until a connection attempt. FillHosts sets it to false before connecting, and the
        /// worker then stores the server's real answer. While it is null, IsVCenter falls back to
        /// the plan's VCenter address.
        /// </summary>
        private bool? m_isVCenter;
        /// <summary>
        /// Mode for restore or backup.
        /// </summary>
        [Browsable(false)]
        [Localizable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool IsRestoreMode
        {
            get { return m_isRestoreMode; }
            set
            {
                m_isRestoreMode = value;
                Description = value
                                  ? Resources.strSelectVMHostStepDescriptionForRestore
                                  : Resources.strSelectVMHostStepDescriptionForBackup;
            }
        }

        public Dictionary<string, int> HostSockets
        {
            get { return m_hostSockets; }
        }

        public Dictionary<string, string> MachineHosts
        {
            get { return m_machineHosts; }
        }

        /// <summary>
        /// Hypervisor server
        /// </summary>
        public string Server
        {
            // Trimmed on read; assigning null stores an empty string.
            get { return txtServer.Text.Trim(); }
            set { txtServer.Text = value ?? string.Empty; }
        }

        public string VCenter
        {
            get
            {
                if ( IsVCenter )
                    return Server;
                return string.Empty;
            }
        }

        /// <summary>
        /// Hypervisor host login.
        /// </summary>
        public string Login
        {
            get { return cmbLogin.Text.Trim(); }
            set { cmbLogin.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Hypervisor host password.
        /// </summary>
        public string Password
        {
            get { return txtPassword.Text; }
            set { txtPassword.Text = value ?? string.Empty; }
        }

        public bool IsVCenter
        {
            get
            {
                // A connection result, even false, overrides the plan, so a failed connect reports
                // non-vCenter.
                if ( m_isVCenter != null )
                    return (bool) m_isVCenter;
                return !string.IsNullOrEmpty(m_planWrapper.VCenterAddress);
            }
        }

        public string Host
        {
            get
            {
                // On a vCenter the host comes from the drop-down; otherwise the server itself is
                // the host.
                if ( IsVCenter )
                    return cmbHosts.Text;
                return Server;
            }
        }

        public string HostFullPath
        {
            get
            {
                if ( cmbHosts.SelectedItem == null )
                    throw new Exception("Host not selected");
                // Indexes the bound host list by SelectedIndex, so a valid result needs FillHosts
                // to have bound m_hosts first.
                return ((List<HostInfo>) cmbHosts.DataSource)[cmbHosts.SelectedIndex].FullPath;
            }
        }

        public VMwareConnection VMInstanceWrapper
        {
            get { return m_vmInstanceWrapper; }
        }

        public BasePlan Plan
        {
            set { m_planWrapper = new PlanWrapper(value); }
        }

        private bool IsEditMode
        {
            // A plan with a non-empty name is treated as an existing plan being edited.
            get { return !string.IsNullOrEmpty(m_planWrapper.PlanName); }
        }

        private void ProcessError(Exception ex)
        {
            ProcessError(ex, null);
        }

        /// <summary>
        /// Every error is logged. When the arguments are CancelEventArgs, navigation is also
        /// cancelled. A user cancel, raised by FillHosts as OperationCanceledException, shows no
        /// message box.
        /// </summary>
        private void ProcessError(Exception ex, EventArgs args)
        {
            ErrorLogger.Error(ex.Message, ex);
            var cancelArgs = args as CancelEventArgs;
            if ( cancelArgs != null )
            {
                cancelArgs.Cancel = true;
            }
            if ( ex is OperationCanceledException )
                return;
            ErrorReporter.ShowMessageBox(m_wizardForm, ex.Message);
        }

        private void CheckSavedLogins()
        {
            cmbLogin.Items.Clear();
            // Items are LoginPassword objects shown by their Login, so selecting one can fill the
            // stored password.
            cmbLogin.DisplayMember = "Login";
            foreach (LoginPassword lp in AppOptionsStore.Options.Logins)
            {
                cmbLogin.Items.Add(lp);
            }
        }

        private void FillAndSelectHost(CancelEventArgs ea)
        {
            // m_hostsFilled prevents a second connection; SelectHost_ShowFromNext clears it so the
            // plan's host is matched again after a real load.
            if ( !m_hostsFilled )
            {
                FillHosts();
                SelectHostFromPlan(ea);
            }
        }

        public SelectHost()
        {
            InitializeComponent();
            CheckSavedLogins();
            // The server box starts with the last server saved by RememberPassword.
            Server = AppOptionsStore.Options.LastSelectedVMwareHostName;
            ShowFromNext += SelectHost_ShowFromNext;
            CloseFromNext += SelectHost_CloseFromNext;
        }

        private void FillHosts()
        {
            // Connection flow: discard any old connection and host list, show the modal progress
            // form that runs progressForm_DoWork, then turn a cancel or a worker error into an
            // exception for the caller. Only after that is the host list bound, with the first
            // host selected.
            ProgressForm progressForm = new ProgressForm();
            progressForm.Text = Resources.strConnectingToVMwareHost;
            progressForm.DoWork += progressForm_DoWork;
            progressForm.SetProgressStyle(ProgressBarStyle.Marquee);
            progressForm.ForceCancel = true;
            progressForm.Argument = new HostConnectionArgs
                                        {
                                            ServerName = Server,
                                            UserLogin = Login,
                                            UserPassword = Password
                                        };
            progressForm.SetProgress(0, string.Format(Resources.strTryingToConnectTo, Server));
            if ( m_vmInstanceWrapper != null )
            {
                m_vmInstanceWrapper.Dispose();
                m_vmInstanceWrapper = null;
            }
            // Set before the worker starts so that, if the connection fails, IsVCenter reports
            // false instead of the plan's value.
            m_isVCenter = false;
            m_hosts.Clear();
            cmbHosts.DataSource = null;
            m_pauseWorker.Reset();
            // Fires once after 300 ms (no period) and sets the pause event. The worker's final
            // wait therefore cannot end until about 300 ms after this point.
            var workaroundTimer = new System.Threading.Timer(o =>
                                                {
                                                    m_pauseWorker.Set();
                                                }, new object(), 300, Timeout.Infinite);
            // Blocks until the worker has finished, so m_hosts and m_isVCenter are complete when
            // the next lines read them.
            progressForm.ShowModalEx(this);
            workaroundTimer.Dispose();
            // Cancellation is checked before the error, so a cancelled attempt never reports its
            // error.
            if ( progressForm.Cancelled )
                throw new OperationCanceledException();
            if ( progressForm.Error != null )
                throw new Exception(progressForm.Error.Message, progressForm.Error);


            if ( m_hosts != null && m_hosts.Count > 0 )
            {
                cmbHosts.DataSource = m_hosts;
                cmbHosts.DisplayMember = "Name";
                cmbHosts.SelectedIndex = 0;
            }
            // Marked as filled even when no hosts came back, in which case the drop-down stays
            // unbound.
            m_hostsFilled = true;
        }

        private void ShowHosts(bool visible)
        {
            lblHost.Visible = visible;
            cmbHosts.Visible = visible;
        }

        private void DisposeWrapper()
        {
            if ( m_vmInstanceWrapper != null )
                m_vmInstanceWrapper.Dispose();
            m_vmInstanceWrapper = null;
        }

        public override void MovedForward(CancelEventArgs args)
        {
            try
            {
                // A host already chosen in the visible drop-down needs no new connection. At most
                // the plan's host is matched once before moving on.
                if ( cmbHosts.Visible && cmbHosts.SelectedIndex >= 0 )
                {
                    FillAndSelectHost(args);
                    base.MovedForward(args);
                    return;
                }
                FillHosts();
                // A backup against a vCenter moves on without a host choice here. A restore
                // against a vCenter shows the hosts and moves on only when exactly one exists;
                // otherwise it informs the user, focuses the list and stays.
                if (!IsRestoreMode && IsVCenter)
                    base.MovedForward(args);
                else if ( IsRestoreMode && IsVCenter )
                {
                    ShowHosts(true);
                    OnChanged();
                    if ( cmbHosts.Items.Count == 1 )
                    {
                        base.MovedForward(args);
                        return;
                    }
                    MessageBox.Show(m_wizardForm,
                                    IsRestoreMode
                                        ? Resources.strSpecifyVMwareServerFroRestore
                                        : Resources.strSpecifyVMwareServer,
                                    Resources.strConnectingToVMwareHost, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    cmbHosts.Focus();
                    args.Cancel = true;
                }
                else
                {
                    // Not a vCenter: the server box takes the selected host's name, which is the
                    // first host reported by the connection. If no host was bound the text is
                    // empty and navigation is cancelled. Setting the text also raises
                    // txtServer_TextChanged, which hides the host list.
                    txtServer.Text = cmbHosts.Text;
                    if ( string.IsNullOrEmpty(txtServer.Text.Trim()) )
                    {
                        args.Cancel = true;
                        return;
                    }
                    base.MovedForward(args);
                }
            }
            catch ( Exception ex )
            {
                // Any failure, including a user cancel of the progress form, keeps the wizard on
                // this step.
                ProcessError(ex, args);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }

            try
            {
                // The connection is disposed only when this flag allows it. Errors are only
                // logged, so base.Dispose still runs.
                if ( FeatureFlags.DisposeConnectionsOnClose() )
                {
                    DisposeWrapper();
                }
            }
            catch ( Exception ex )
            {
                ErrorLogger.Error(ex.Message, ex);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Remember password if needed.
        /// </summary>
        public void RememberPassword()
        {
            // The saved login is changed only while the check box is enabled: checked stores the
            // login and password pair, unchecked removes that login. The server and the options
            // save happen in every case.
            if ( chkRemeberPassword.Enabled )
            {
                if ( chkRemeberPassword.Checked )
                    AppOptionsStore.Options.RememberLoginPassword(Login, Password);
                else
                    AppOptionsStore.Options.RemoveLoginPassword(Login);
            }
            AppOptionsStore.Options.LastSelectedVMwareHostName = Server;
            AppOptionsStore.Save();
        }

        void SelectHost_ShowFromNext(object sender, EventArgs e)
        {
            try
            {
                // Only edits of an existing plan prefill the host.
                if ( !IsEditMode )
                    return;
                cmbHosts.DataSource = null;
                cmbHosts.Items.Clear();
                if ( !string.IsNullOrEmpty(m_planWrapper.HostAddress) )
                {
                    // The plan's host address goes in as a plain string item with no data source.
                    // m_hostsFilled is then cleared, so opening the list or moving on loads the
                    // real hosts and matches this name again.
                    cmbHosts.Items.Add(m_planWrapper.HostAddress);
                    cmbHosts.SelectedIndex = 0;
                }
                m_hostsFilled = false;
                // The host list is visible only for a restore against a vCenter.
                ShowHosts(IsVCenter && m_isRestoreMode);
            }
            catch (Exception ex)
            {
                ProcessError(ex, e);
            }
        }

        private void txtServer_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // A new server invalidates the listed hosts. With the list hidden, IsValid no
                // longer asks for a host and MovedForward reconnects.
                ShowHosts(false);
                OnChanged();
            }
            catch (Exception ex)
            {
                ProcessError(ex, e);
            }
        }

        private void cmbLogin_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if ( cmbLogin.SelectedItem == null )
                    return;
                if ( !(cmbLogin.SelectedItem is LoginPassword) )
                    return;
                LoginPassword lp = (LoginPassword) cmbLogin.SelectedItem;
                txtPassword.Text = lp.Password;
                // Nothing shown here clears this flag. After a saved login has been picked once,
                // every later change to the login text empties the password and unchecks the
                // remember box.
                m_isResetPassword = true;
                chkRemeberPassword.Checked = true;
            }
            catch (Exception ex)
            {
                ProcessError(ex, e);
            }
        }

        private void cmbLogin_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if ( m_isResetPassword )
                {
                    txtPassword.Text = string.Empty;
                    chkRemeberPassword.Checked = false;
                }
                ShowHosts(false);
                OnChanged();
            }
            catch (Exception ex)
            {
                ProcessError(ex, e);
            }
        }

        private void SelectHostFromPlan( CancelEventArgs ea )
        {
            // The plan's host is found by name in the bound list. If it is missing, the user is
            // told and navigation is cancelled when arguments were given.
            List<HostInfo> hosts = (List<HostInfo>) cmbHosts.DataSource;
            HostInfo host = hosts.Find(h => h.Name == m_planWrapper.HostAddress);
            if ( host == null )
            {
                MessageBox.Show(string.Format(Resources.strHostNotFoundSelectNewOne, m_planWrapper.HostAddress),
                                FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                if ( ea != null )
                    ea.Cancel = true;
                return;
            }

            object findObj = null;
            // Items are compared by their ToString with the host name. The last match is kept, and
            // with no match SelectedItem is set to null.
            foreach (object item in cmbHosts.Items)
            {
                if ( item.ToString() == host.Name )
                {
                    findObj = item;
                }
            }

            cmbHosts.SelectedItem = findObj;
        }

        private void cmbHosts_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                OnChanged();
            }
            catch (Exception ex)
            {
                ProcessError(ex, e);
            }
        }

        void progressForm_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Credentials arrive through the argument captured on the UI thread, so this
                // background code reads no text boxes.
                var inputData = (HostConnectionArgs) e.Argument;
                m_vmInstanceWrapper = new VMwareConnection(inputData.ServerName, inputData.UserLogin, inputData.UserPassword);
                m_isVCenter = m_vmInstanceWrapper.IsVCenter(new NoCancellation());
                m_hosts = m_vmInstanceWrapper.GetHosts(new NoCancellation());


                m_machineHosts.Clear();
                m_hostSockets.Clear();
                // IsVCenter here already reads the answer stored just above. The machine map and
                // socket counts are built only for a backup, one GetMachines and one GetSockets
                // call per host.
                if ( !IsRestoreMode && IsVCenter )
                {
                    m_machineHosts.Clear();
                    foreach (var host in m_hosts)
                    {
                        m_vmInstanceWrapper.GetMachines(host.Name, null).Select(a => a.Name).ToList().ForEach(a =>
                        { m_machineHosts[a] = host.Name; });
                        m_hostSockets[host.Name] = m_vmInstanceWrapper.GetSockets(host.Name, null);
                    }
                }
            }
            catch
            {
                // Both exits wait on m_pauseWorker, so neither success nor failure completes
                // before the FillHosts timer sets it.
                m_pauseWorker.WaitOne();
                throw;
            }
            m_pauseWorker.WaitOne();
        }

        void SelectHost_CloseFromNext(CancelEventArgs args)
        {
            try
            {
                // Leaving forward in restore mode against a vCenter makes sure hosts are loaded.
                // An edited plan also gets its host matched, and a missing host cancels the move.
                if ( IsRestoreMode && IsVCenter )
                {
                    if ( IsEditMode )
                        FillAndSelectHost(args);
                    else if ( !m_hostsFilled )
                        FillHosts();
                }
            }
            catch (Exception ex)
            {
                ProcessError(ex, args);
            }
        }

        private void cmbHosts_DropDown(object sender, EventArgs e)
        {
            try
            {
                // When e is not CancelEventArgs the cast gives null, so a missing plan host only
                // shows the message.
                FillAndSelectHost(e as CancelEventArgs);
            }
            catch (Exception ex)
            {
                ProcessError(ex, e);
            }
        }

        /// <summary>
        /// Snapshot of the connection fields handed to the worker as its argument.
        /// </summary>
        private class HostConnectionArgs
        {
            public string ServerName;
            public string UserLogin;
            public string UserPassword;
        }

        /// <summary>
        /// Reads plan fields by casting. Any plan that is not BackupVirtualMachinesESXiPlan is cast
        /// to RestoreVirtualMachinesESXiPlan for VCenter and to IVirtualMachineRestorePlan for
        /// Host, so other plan types throw InvalidCastException.
        /// </summary>
        private class PlanWrapper
        {
            BasePlan m_plan;

            public PlanWrapper( BasePlan p )
            {
                m_plan = p;
            }

            public string PlanName
            {
                get { return m_plan.Name; }
            }

            public BasePlan Plan2
            {
                get { return m_plan; }
            }

            public bool HasVCenter
            {
                get
                {
                    string vcenter = m_plan is BackupVirtualMachinesESXiPlan
                                         ? ((BackupVirtualMachinesESXiPlan) m_plan).VCenter
                                         : ((RestoreVirtualMachinesESXiPlan) m_plan).VCenter;
                    return !string.IsNullOrEmpty(vcenter);
                }
            }

            public bool IsRestorePlan
            {
                get { return m_plan is BaseRestorePlan; }
            }

            public string VCenterAddress
            {
                get
                {
                    string vcenter = m_plan is BackupVirtualMachinesESXiPlan
                                         ? ((BackupVirtualMachinesESXiPlan) m_plan).VCenter
                                         : ((RestoreVirtualMachinesESXiPlan) m_plan).VCenter;
                    return vcenter;
                }
            }

            public string HostAddress
            {
                get
                {
                    string host = m_plan is BackupVirtualMachinesESXiPlan
                                ? ((BackupVirtualMachinesESXiPlan) m_plan).Host
                                : ((IVirtualMachineRestorePlan) m_plan).Host;
                    return host;
                }
            }

            public string HostFullPath2
            {
                get
                {
                    if ( m_plan is BackupVirtualMachinesESXiPlan )
                        return ((BackupVirtualMachinesESXiPlan) m_plan).HostFullPath;
                    // Only backup plans carry a host full path.
                    throw new NotSupportedException();
                }
            }
        }

        public override bool IsValid
        {
            get
            {
                // Server and login must be non-blank, while the password may be empty. A host is
                // required only while the drop-down is visible.
                if ( string.IsNullOrEmpty(txtServer.Text.Trim()) )
                    return false;
                if ( string.IsNullOrEmpty(cmbLogin.Text.Trim()) )
                    return false;
                if ( cmbHosts.Visible && string.IsNullOrEmpty(cmbHosts.Text.Trim()) )
                    return false;
                return true;
            }
        }

        public override string SummaryText
        {
            get
            {
                // Two lines: the server, then the tab-indented login. The password is never
                // included.
                string result = string.Format(Resources.summaryVMwareHost, Server);
                result += Environment.NewLine;
                result += string.Format("\t" + Resources.summaryLogin, Login);
                return result;
            }
        }
    }
}
