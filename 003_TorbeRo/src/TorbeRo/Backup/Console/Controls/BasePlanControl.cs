/*
 * Shows one backup plan as a collapsible card: a header with plan info, a next-run badge, a
 * run/stop link, a progress bar and an expand button, plus a details panel below it. Setting
 * PlanContext fills the info label through SetPlanInfo. Setting CopyStatus repaints colours and
 * link text through SetStatus, on the UI thread when the main form requires invoking. The integer
 * value of planState indexes each of the static three-entry image and colour lists, so those lists
 * must stay in enum order. LayoutControls packs the visible header items leftward from the expand
 * button and gives the remaining width to the info label; ToggleExpanded, SetStatus and
 * UpdateSummary call it after changing visibility or text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.Buttons;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Base;

namespace TorbeRo.Backup.Console.Controls
{
    public class BasePlanControl : UserControl
    {
        /// <summary>
        /// Backing delegates for the explicit add/remove accessors below; they hold null until the
        /// first subscriber is added.
        /// </summary>
        private System.EventHandler m_PlanChanged;
        private System.EventHandler m_StatusChanged;

        #region events
        /// <summary>
        /// Plan changed event
        /// </summary>
        public event System.EventHandler PlanChanged
        {
            add { m_PlanChanged = (System.EventHandler)System.Delegate.Combine(m_PlanChanged, value); }
            remove { m_PlanChanged = (System.EventHandler)System.Delegate.Remove(m_PlanChanged, value); }
        }

        /// <summary>
        /// Status changed event
        /// </summary>
        public event System.EventHandler StatusChanged
        {
            add { m_StatusChanged = (System.EventHandler)System.Delegate.Combine(m_StatusChanged, value); }
            remove { m_StatusChanged = (System.EventHandler)System.Delegate.Remove(m_StatusChanged, value); }
        }

        /// <summary>
        /// Handler exceptions are not caught here, so they reach whoever raised the status change,
        /// unlike OnPlanChanged.
        /// </summary>
        protected void OnStatusChanged()
        {
            if (m_StatusChanged != null)
            {
                m_StatusChanged(this, EventArgs.Empty);
            }
        }

        protected void OnPlanChanged()
        {
            // A subscriber that throws is logged under strErrorLogTitle and handed to
            // ErrorReporter.UnhandledExceptionTrap instead of escaping directly from this method.
            try
            {
                if (m_PlanChanged != null)
                {
                    m_PlanChanged(this, EventArgs.Empty);
                }
            }
            catch (System.Exception ex)
            {
                ErrorLogger.LogError(Resources.strErrorLogTitle, ex);
                ErrorReporter.UnhandledExceptionTrap(ex);
            }
        }
        #endregion

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                // The getter demands UnmanagedCode permission, so under restricted code access
                // security it throws a SecurityException before any window style is read.
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Demand();
                var parms = base.CreateParams;
                // Clears bit 0x2000000 from the window style before the control's handle is
                // created.
                parms.Style = parms.Style & ~0x2000000;
                return parms;
            }
        }

        #region Variables

        /// <summary>
        /// Chooses between Stop and Run link text in SetStatus and between StopPlan and StartPlan
        /// in RunOrStopPlan; derived controls set it.
        /// </summary>
        protected bool isRunning = false;
        protected CopyStatus copyStatus = null;
        protected PlanController planContext = null;
        protected bool isExpanded = false;
        /// <summary>
        /// Neutral=0, Success=1 and Failure=2 are used directly as list indexes, so adding or
        /// reordering members requires matching entries in every state list below.
        /// </summary>
        protected enum PlanState
        {
            Neutral,
            Success,
            Failure
        }

        protected PlanState planState = PlanState.Neutral;
        /// <summary>
        /// Header backgrounds by state; for example Failure casts to 2 and selects
        /// Plan_header_background_red.
        /// </summary>
        protected static readonly List<System.Drawing.Bitmap> planHeaderImages = new List<System.Drawing.Bitmap>(3)
                                                                       {
                                                                           Properties.Resources.Plan_header_background,
                                                                           Properties.Resources.Plan_header_background_green,
                                                                           Properties.Resources.Plan_header_background_red
                                                                       };

        /// <summary>
        /// Neutral gets white info text over the grey header, while Success and Failure get black
        /// text.
        /// </summary>
        protected static readonly List<System.Drawing.Color> stateTextColors = new List<System.Drawing.Color>(3)
                                                                         {
                                                                             Color.White,
                                                                             Color.Black,
                                                                             Color.Black
                                                                         };


        protected static readonly List<System.Drawing.Bitmap> openImages = new List<System.Drawing.Bitmap>(3)
                                                                               {
                                                                                   Properties.Resources.open_grey,
                                                                                   Properties.Resources.open_green,
                                                                                   Properties.Resources.open_red
                                                                               };

        protected static readonly List<System.Drawing.Bitmap> closeImages = new List<System.Drawing.Bitmap>(3)
                                                                                {
                                                                                    Properties.Resources.close_grey,
                                                                                    Properties.Resources.close_green,
                                                                                    Properties.Resources.close_red
                                                                                };

        /// <summary>
        /// Badge fill per state; the Neutral entry equals the FillColor the designer gives
        /// statusBadge, so the first SetStatus call leaves a neutral badge unchanged.
        /// </summary>
        protected static readonly List<System.Drawing.Color> stateFillColors = new List<System.Drawing.Color>(3)
                                                                          {
                                                                              Color.FromArgb(144, 145, 144),
                                                                              Color.FromArgb(109, 192, 97),
                                                                              Color.FromArgb(249, 160, 160)
                                                                          };

        /// <summary>
        /// Badge border per state; the Neutral entry likewise matches the designer's initial
        /// BorderColor.
        /// </summary>
        protected static readonly List<System.Drawing.Color> stateBorderColors = new List<System.Drawing.Color>(3)
                                                                                           {
                                                                                               Color.FromArgb(208, 209,
                                                                                                              209),
                                                                                               Color.FromArgb(219, 247,
                                                                                                              215),
                                                                                               Color.FromArgb(251, 236,
                                                                                                              236)
                                                                                           };

        private IContainer components;
        protected System.Windows.Forms.Panel headerPanel;
        protected PanelWithBorder statusBadge;
        protected System.Windows.Forms.PictureBox scheduleIcon;
        protected System.Windows.Forms.PictureBox emptyIcon;
        protected System.Windows.Forms.Panel detailsPanel;
        protected System.Windows.Forms.SplitContainer splitContainer;
        protected System.Windows.Forms.ProgressBar progressBar;
        protected System.Windows.Forms.LinkLabel runLink;
        protected System.Windows.Forms.Label summaryLabel;
        protected BigRoundButton expandButton;
        protected System.Windows.Forms.Label infoLabel;
        protected BigRoundButton menuButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copyNameToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clonePlanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyIDToClipboardToolStripMenuItem;
        #endregion

        #region Public Methods

        /// <summary>
        /// Set plan controller 
        /// </summary>
        public PlanController PlanContext
        {
            // Write-only; assigning a controller refreshes the info label immediately, and a null
            // controller or plan leaves the label as it was.
            set
            {
                planContext = value;
                this.SetPlanInfo();
            }
        }

        public CopyStatus CopyStatus
        {
            set
            {
                // The value is stored before any marshalling, so it is already in place when
                // SetStatus runs on the UI thread.
                copyStatus = value;
                if (ErrorReporter.MainForm != null)
                {
                    // Thread affinity is checked on the main form but the call is invoked through
                    // this control; the return keeps SetStatus from also running on the calling
                    // thread.
                    if (ErrorReporter.MainForm.InvokeRequired)
                    {
                        this.Invoke(new System.Threading.ThreadStart(SetStatus));
                        return;
                    }
                }

                SetStatus();
            }
        }

        public BasePlanControl()
        {
            // The grey close images are set first and then replaced when ToggleExpanded picks the
            // state-specific set.
            InitializeComponent();
            expandButton.InitImages(
                Properties.Resources.close_grey,
                Properties.Resources.close_over,
                Properties.Resources.close_pressed,
                Properties.Resources.close_grey
                );

            // isExpanded starts false, so this first toggle collapses the card to header height,
            // hides the details, shows the run link and sets the flag to true.
            ToggleExpanded();

            // Only the header carries the copy/clone menu; right-clicking the details panel shows
            // nothing.
            headerPanel.ContextMenuStrip = contextMenuStrip1;
        }

        /// <summary>
        /// Builds "name + account [+ storage path]" with resource format strings; it returns
        /// silently if there is no controller or no plan.
        /// </summary>
        public virtual void SetPlanInfo()
        {
            if (planContext == null)
            {
                return;
            }

            if (planContext.Plan == null)
            {
                return;
            }

            // Looks the account up by the plan's ConnectionID; when nothing is found,
            // strAccountIsNotSpecified is used in its place.
            var account = EngineSettings.Instance.GetAccountByID(planContext.Plan.ConnectionID);

            string planInfo = planContext.Plan.Name;
            planInfo += string.Format(Resources.strLabelAccount, (account != null ? account.DisplayName : Resources.strAccountIsNotSpecified));

            // The storage path segment is added only for a found account that is not an
            // SGConnection.
            if (account != null && !(account is SGConnection))
            {
                var path = CloudProviderRegistry.GetStorageLabel(account);
                planInfo += string.Format(Resources.strLabelPath, path);
            }

            // Any "GlacSync" in the assembled text, from the plan name, account or path, is shown
            // as "Archive Sync".
            infoLabel.Text = planInfo.Replace("GlacSync", "Archive Sync");
        }


        /// <summary>
        /// Requires planContext and its Plan to be set, since neither is checked before
        /// FormatNextRunTime is called.
        /// </summary>
        public void UpdateSummary()
        {
            if (InvokeRequired)
            {
                Invoke(new System.Threading.ThreadStart(UpdateSummary));
                return;
            }
            
            // Leaving early when the text is unchanged skips the badge toggling and relayout on
            // repeated refreshes.
            if (summaryLabel.Text == PlanController.FormatNextRunTime(planContext.Plan))
                return;


            summaryLabel.Text = PlanController.FormatNextRunTime(planContext.Plan);
            var hasDescription = statusBadge.Visible;

            // The badge, which holds the schedule icon and summary text, is shown only when there
            // is a next-run string.
            statusBadge.Visible = !string.IsNullOrEmpty(summaryLabel.Text);

            if (hasDescription && !statusBadge.Visible)
            {
                infoLabel.Width += statusBadge.Width;
            }
            else if (!hasDescription && statusBadge.Visible)
            {
                infoLabel.Width -= statusBadge.Width;
            }

            LayoutControls();
        }

        /// <summary>
        /// Empty hook for derived controls; nothing happens here by default.
        /// </summary>
        public virtual void OnPlanInfoChanged()
        {

        }

        /// <summary>
        /// Each call flips between two layouts. When isExpanded is true it shows the details and
        /// clears the flag; otherwise it collapses to the header and sets it. So a true flag means
        /// the card is currently collapsed, and SetStatus relies on that.
        /// </summary>
        public void ToggleExpanded()
        {
            if (isExpanded)
            {
                // MinimumSize is lowered or raised before Height is assigned, because the
                // designer's minimum height of 217 would otherwise clamp a collapsed height back
                // up.
                this.MinimumSize = new Size(660, detailsPanel.Height + headerPanel.Height);
                this.Height = detailsPanel.Height + headerPanel.Height;
                detailsPanel.Visible = true;
                // The run link is hidden while the details panel is visible and shown again when
                // the card collapses.
                runLink.Visible = false;
                isExpanded = false;
                // Only the normal and disabled images depend on planState; the hover and pressed
                // images are the same for every state.
                expandButton.InitImages(closeImages[(int)planState],
                         Properties.Resources.close_over,
                         Properties.Resources.close_pressed,
                         closeImages[(int)planState]);
            }
            else
            {
                this.MinimumSize = new Size(660, headerPanel.Height);
                this.Height = headerPanel.Height;
                detailsPanel.Visible = false;
                runLink.Visible = true;
                isExpanded = true;
                expandButton.InitImages(openImages[(int)planState],
                        Properties.Resources.open_over,
                        Properties.Resources.open_pressed,
                        openImages[(int)planState]);

            }
            LayoutControls();
            expandButton.Invalidate();
        }

        /// <summary>
        /// Repaints the header, info text, badge and expand button from planState, then sets the
        /// link text from isRunning.
        /// </summary>
        protected virtual void SetStatus()
        {
            headerPanel.BackgroundImage = planHeaderImages[(int)planState];

            infoLabel.ForeColor = stateTextColors[(int)planState];
            statusBadge.FillColor = stateFillColors[(int)planState];
            statusBadge.BorderColor = stateBorderColors[(int)planState];

            // Picks the open set when isExpanded is true and the close set otherwise, the same
            // choice ToggleExpanded made.
            expandButton.InitImages(isExpanded ? openImages[(int)planState] : closeImages[(int)planState]);

            if (isRunning)
            {
                runLink.Text = global::TorbeRo.Backup.Console.Properties.Resources.linkTextStop;
            }
            else
            {
                runLink.Text = global::TorbeRo.Backup.Console.Properties.Resources.linkTextRun;
            }
            // Relayout follows because the link text may have changed.
            LayoutControls();
        }

        /// <summary>
        /// Walks leftward from the expand button, placing each visible item flush against the
        /// previous one. Example: expandButton.Left=600 and a visible 100 px progress bar give posx
        /// 500; a 40 px link gives 460; a 120 px badge gives 340; with infoLabel.Left=50 the label
        /// becomes 290 wide.
        /// </summary>
        protected void LayoutControls()
        {
            var posx = expandButton.Left;

            if (progressBar.Visible)
            {
                posx -= progressBar.Width;
                progressBar.Left = posx;
            }

            if (runLink.Visible)
            {
                posx -= runLink.Width;
                runLink.Left = posx;
            }

            if (statusBadge.Visible)
            {
                posx -= statusBadge.Width;
                statusBadge.Left = posx;
            }

            infoLabel.Width = posx - infoLabel.Left;
        }

        /// <summary>
        /// Stops a running plan, or clears the old status description and starts the plan with the
        /// owning form. Any failure is logged under the run-plan menu title and trapped.
        /// </summary>
        protected virtual void RunOrStopPlan()
        {
            try
            {
                if (isRunning)
                {
                    planContext.StopPlan();
                }
                else
                {
                    if (copyStatus != null)
                    {
                        copyStatus.Description = string.Empty;
                    }
                    planContext.StartPlan(this.FindForm(), false, false);
                }
            }
            catch (System.Exception ex)
            {
                ErrorLogger.LogError(global::TorbeRo.Backup.Console.Properties.Resources.strMenuRunPlan, ex);
                ErrorReporter.UnhandledExceptionTrap(ex);
            }
        }
        #endregion

        #region Events

        void btCollapse_Click(object sender, ButtonClickEventArgs e)
        {
            ToggleExpanded();
        }

        /// <summary>
        /// Wired to both the header panel and the info label, so clicking either one toggles the
        /// card.
        /// </summary>
        void pnHeader_Click(object sender, System.EventArgs e)
        {
            ToggleExpanded();
        }

        void btOpen_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.RunOrStopPlan();
        }


        /// <summary>
        /// A failure to show the feedback dialog is only logged; it is not passed to the exception
        /// trap.
        /// </summary>
        protected void OnFeedbackClicked(object sender, System.EventArgs e)
        {
            try
            {
                var form = new FeedbackForm { IsError = true };
                form.ShowDialog(this);
            }
            catch (System.Exception exception)
            {
                ErrorLogger.LogError("Feedback", exception);
            }
        }
        /// <summary>
        /// Bound to menuButton in the designer; the same run/stop action as the header link.
        /// </summary>
        void btRestoreNow_Click(object sender, ButtonClickEventArgs e)
        {
            try
            {
                this.RunOrStopPlan();
            }
            catch (System.Exception ex)
            {
                ErrorLogger.LogError(Resources.strMenuRunPlan, ex);
                ErrorReporter.UnhandledExceptionTrap(ex);
            }
        }
        #endregion

        /// <summary>
        /// Returns an empty string when no controller or plan is set, so callers such as the
        /// clipboard handler get an empty string.
        /// </summary>
        public string PlanName
        {
            get
            {
                if (planContext == null)
                    return string.Empty;
                if (planContext.Plan == null)
                    return string.Empty;

                return planContext.Plan.Name;
            }
        }

        /// <summary>
        /// Returns Guid.Empty when no controller or plan is set.
        /// </summary>
        public Guid PlanId
        {
            get
            {
                if (planContext == null)
                    return Guid.Empty;
                if (planContext.Plan == null)
                    return Guid.Empty;

                return planContext.Plan.ID;
            }
        }

        private void copyIDToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Guid.ToString() uses the hyphenated 32-digit format.
            Clipboard.SetText(PlanId.ToString());
        }

        private void copyNameToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(PlanName);
        }

        private void clonePlanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClonePlan();
        }

        /// <summary>
        /// Opens the plan editor with the owning form; planContext must be set, because the error
        /// path also reads planContext.Plan.ID.
        /// </summary>
        protected void OnOpenPlanLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                planContext.EditPlan(this.FindForm());
            }
            catch (System.Exception ex)
            {
                ErrorLogger.LogError(String.Format("Selecting {0} for edit", planContext.Plan.ID), ex);
                ErrorReporter.UnhandledExceptionTrap(ex);
            }
        }

        /// <summary>
        /// Does nothing without a plan. Otherwise it fills the clone dialog with the plan's data
        /// and, only on OK, saves a copy under the name typed in the dialog; cancelling creates
        /// nothing.
        /// </summary>
        protected void ClonePlan()
        {
            if (planContext == null)
            {
                return;
            }
            if (planContext.Plan == null)
            {
                return;
            }
            try
            {
                var planData = PlanManager.GetPlanDataToClone(planContext.Plan);
                var clonePlanDialog = new ClonePlanDialog();
                // The dialog's designer title is used as a format string with the source plan name
                // as its argument.
                clonePlanDialog.Text = string.Format(clonePlanDialog.Text, planContext.Plan.Name);
                clonePlanDialog.SetPlanData(planData);
                // The dialog is owned by the control that planContext.GetPlanControl(true)
                // returns, not necessarily by this instance.
                if (clonePlanDialog.ShowDialog(planContext.GetPlanControl(true)) == DialogResult.OK)
                {
                    
                    var newPlan = planContext.Plan.CreatePlanCopy();
                    newPlan.Name = clonePlanDialog.PlanName;
                    PlanManager.CreateClonePlan(newPlan);
                }
            }
            catch (System.Exception ex)
            {
                ErrorLogger.LogError("Error in Plan Clone process", ex);
                // This overload also passes the control to the trap, unlike the other handlers
                // here.
                ErrorReporter.UnhandledExceptionTrap(this, ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the context menu strip created in InitializeComponent, so disposing
            // it releases the menu too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasePlanControl));
            this.headerPanel = new System.Windows.Forms.Panel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.runLink = new System.Windows.Forms.LinkLabel();
            this.statusBadge = new PanelWithBorder();
            this.summaryLabel = new System.Windows.Forms.Label();
            this.scheduleIcon = new System.Windows.Forms.PictureBox();
            this.expandButton = new BigRoundButton();
            this.emptyIcon = new System.Windows.Forms.PictureBox();
            this.infoLabel = new System.Windows.Forms.Label();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.detailsPanel = new System.Windows.Forms.Panel();
            this.menuButton = new BigRoundButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyIDToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyNameToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clonePlanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.headerPanel.SuspendLayout();
            this.statusBadge.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scheduleIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptyIcon)).BeginInit();
            this.splitContainer.SuspendLayout();
            this.detailsPanel.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            resources.ApplyResources(this.headerPanel, "panel1");
            this.headerPanel.BackgroundImage = global::TorbeRo.Backup.Console.Properties.Resources.Plan_header_background;
            this.headerPanel.Controls.Add(this.progressBar);
            this.headerPanel.Controls.Add(this.runLink);
            this.headerPanel.Controls.Add(this.statusBadge);
            this.headerPanel.Controls.Add(this.expandButton);
            this.headerPanel.Controls.Add(this.emptyIcon);
            this.headerPanel.Controls.Add(this.infoLabel);
            this.headerPanel.Name = "panel1";
            this.headerPanel.Click += new System.EventHandler(this.pnHeader_Click);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "pbState");
            this.progressBar.BackColor = System.Drawing.Color.White;
            this.progressBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(217)))), ((int)(((byte)(109)))));
            this.progressBar.Name = "pbState";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // runLink
            // 
            resources.ApplyResources(this.runLink, "btOpen");
            this.runLink.BackColor = System.Drawing.Color.Transparent;
            this.runLink.Name = "btOpen";
            this.runLink.TabStop = true;
            this.runLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btOpen_LinkClicked);
            // 
            // statusBadge
            // 
            resources.ApplyResources(this.statusBadge, "pwbStatusDescription");
            this.statusBadge.BackColor = System.Drawing.Color.Transparent;
            this.statusBadge.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(209)))), ((int)(((byte)(209)))));
            this.statusBadge.Controls.Add(this.summaryLabel);
            this.statusBadge.Controls.Add(this.scheduleIcon);
            this.statusBadge.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(144)))));
            this.statusBadge.Name = "pwbStatusDescription";
            this.statusBadge.Radius = 3;
            // 
            // summaryLabel
            // 
            resources.ApplyResources(this.summaryLabel, "lDescription");
            this.summaryLabel.AutoEllipsis = true;
            this.summaryLabel.BackColor = System.Drawing.Color.Transparent;
            this.summaryLabel.ForeColor = System.Drawing.Color.White;
            this.summaryLabel.Name = "lDescription";
            // 
            // scheduleIcon
            // 
            this.scheduleIcon.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.scheduleIcon, "pbStatusIcon");
            this.scheduleIcon.Image = global::TorbeRo.Backup.Console.Properties.Resources.schedule;
            this.scheduleIcon.Name = "pbStatusIcon";
            this.scheduleIcon.TabStop = false;
            // 
            // expandButton
            // 
            resources.ApplyResources(this.expandButton, "btClose");
            this.expandButton.BackColor = System.Drawing.Color.Transparent;
            this.expandButton.BackToolTip = null;
            this.expandButton.BottomColor = System.Drawing.Color.Transparent;
            this.expandButton.Name = "btClose";
            this.expandButton.TabStop = false;
            this.expandButton.TextLocation = new System.Drawing.Point(0, 0);
            this.expandButton.TopColor = System.Drawing.Color.Transparent;
            this.expandButton.ButtonClick += new SelectionChangedEventHandler(this.btCollapse_Click);
            // 
            // emptyIcon
            // 
            this.emptyIcon.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.emptyIcon, "pictureBox1");
            this.emptyIcon.Image = global::TorbeRo.Backup.Console.Properties.Resources.empty;
            this.emptyIcon.Name = "pictureBox1";
            this.emptyIcon.TabStop = false;
            // 
            // infoLabel
            // 
            resources.ApplyResources(this.infoLabel, "lPlanInfo");
            this.infoLabel.AutoEllipsis = true;
            this.infoLabel.BackColor = System.Drawing.Color.Transparent;
            this.infoLabel.ForeColor = System.Drawing.Color.White;
            this.infoLabel.Name = "lPlanInfo";
            this.infoLabel.Click += new System.EventHandler(this.pnHeader_Click);
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer1");
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Name = "splitContainer1";
            this.splitContainer.TabStop = false;
            // 
            // detailsPanel
            // 
            resources.ApplyResources(this.detailsPanel, "pnSchedule");
            this.detailsPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.detailsPanel.Controls.Add(this.menuButton);
            this.detailsPanel.Controls.Add(this.splitContainer);
            this.detailsPanel.Name = "pnSchedule";
            // 
            // menuButton
            // 
            resources.ApplyResources(this.menuButton, "btRestoreNow");
            this.menuButton.BackToolTip = null;
            this.menuButton.BottomColor = System.Drawing.Color.Transparent;
            this.menuButton.Name = "btRestoreNow";
            this.menuButton.TabStop = false;
            this.menuButton.TextLocation = new System.Drawing.Point(45, 14);
            this.menuButton.TopColor = System.Drawing.Color.Transparent;
            this.menuButton.ButtonClick += new SelectionChangedEventHandler(this.btRestoreNow_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyIDToClipboardToolStripMenuItem,
            this.copyNameToClipboardToolStripMenuItem,
            this.clonePlanToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // copyIDToClipboardToolStripMenuItem
            // 
            this.copyIDToClipboardToolStripMenuItem.Name = "copyIDToClipboardToolStripMenuItem";
            resources.ApplyResources(this.copyIDToClipboardToolStripMenuItem, "copyIDToClipboardToolStripMenuItem");
            this.copyIDToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyIDToClipboardToolStripMenuItem_Click);
            // 
            // copyNameToClipboardToolStripMenuItem
            // 
            this.copyNameToClipboardToolStripMenuItem.Name = "copyNameToClipboardToolStripMenuItem";
            resources.ApplyResources(this.copyNameToClipboardToolStripMenuItem, "copyNameToClipboardToolStripMenuItem");
            this.copyNameToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyNameToClipboardToolStripMenuItem_Click);
            // 
            // clonePlanToolStripMenuItem
            // 
            this.clonePlanToolStripMenuItem.Name = "clonePlanToolStripMenuItem";
            resources.ApplyResources(this.clonePlanToolStripMenuItem, "clonePlanToolStripMenuItem");
            this.clonePlanToolStripMenuItem.Click += new System.EventHandler(this.clonePlanToolStripMenuItem_Click);
            // 
            // BasePlanControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.detailsPanel);
            this.Controls.Add(this.headerPanel);
            this.MinimumSize = new System.Drawing.Size(660, 217);
            this.Name = "BasePlanControl";
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.statusBadge.ResumeLayout(false);
            this.statusBadge.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scheduleIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptyIcon)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.detailsPanel.ResumeLayout(false);
            this.detailsPanel.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }

}
