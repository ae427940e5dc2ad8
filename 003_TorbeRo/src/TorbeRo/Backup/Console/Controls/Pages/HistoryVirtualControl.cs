/*
 * Shows the recorded backup, restore and other operations as a filterable, virtual-mode list, with
 * export of the current result to CSV. Three combos for operation type, plan and period feed
 * UpdateFilters and FillHistory. FillHistory builds m_filteredReport with ReportQuery.CreateReport
 * and starts a worker that counts it. The count becomes VirtualListSize, and
 * lsvHistory_RetrieveVirtualItem then asks for rows one by one. Rows whose page is not yet present
 * are queued in m_pendingItems for a second worker to load. m_DoNotFill and
 * m_notUpdateCmbPlansOnSelectedIndexChanged stop queries and plan-list rebuilds from starting
 * again while the combos are being changed in code.
 */
namespace TorbeRo.Backup.Console.Controls.Pages
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using TorbeRo.Backup.Console;
    using TorbeRo.Backup.Console.Dialogs;
    using TorbeRo.Backup.Console.Properties;
    using TorbeRo.Backup.Console.Controls;
    using TorbeRo.Backup.Engine;
    using TorbeRo.Backup.Engine.Plan;
    using TorbeRo.Backup.Engine.Utils;
    using TorbeRo.Backup.Engine.Utils.Report;

    // ReSharper disable VirtualMemberCallInContructor
    /// <summary>
    /// History Virtual control.Displays information about operations performed
    /// </summary>
    public class HistoryVirtualControl : UserControl, IRefreshable
    {
        /// <summary>
        /// TimePeriod Enumeration
        /// </summary>
        public enum TimePeriod
        {
            AllTime,
            LastDay,
            LastWeek,
            LastMonth,
            /// <summary>
            /// Has no start time, so FromTime throws for it. FillHistory runs a separate per-plan
            /// query for this value instead of filtering by date.
            /// </summary>
            LastRun,
        }

        /// <summary>
        /// Entry for cmbPeriod, which shows Name through DisplayMember and reads PeriodType to
        /// build the query.
        /// </summary>
        public class TimePeriodItem
        {
            public string Name { get; set; }
            public TimePeriod PeriodType;

            /// <summary>
            /// Worked out from DateTime.Now on every read, so the window slides forward with the
            /// clock. For example, LastWeek read at 10:00 returns 10:00 seven days earlier.
            /// LastMonth is always a flat 31 days.
            /// </summary>
            public DateTime FromTime
            {
                get
                {
                    switch (this.PeriodType)
                    {
                        case TimePeriod.AllTime:
                            return DateTime.MinValue;
                        case TimePeriod.LastDay:
                            return DateTime.Now - TimeSpan.FromDays(1);
                        case TimePeriod.LastWeek:
                            return DateTime.Now - TimeSpan.FromDays(7);
                        case TimePeriod.LastMonth:
                            return DateTime.Now - TimeSpan.FromDays(31);
                        default:
                            // LastRun and any value not listed here end up at this throw.
                            // UpdateFilters keeps LastRun out of the all-plans case, and
                            // FillHistory checks PeriodType before it reads FromTime for a single
                            // plan.
                            throw new InvalidOperationException(
                                    Resources.strLastRunCannotBeConvertedToStartDateTime);
                    }
                }
            }

            public TimePeriodItem(TimePeriod periodType)
            {
                Name = DisplayFormatter.GetHistoryPeriodName(periodType);
                PeriodType = periodType;
            }
        }

        /// <summary>
        /// Entry for cmbOperationTypes. The same OperationType can appear twice, told apart by
        /// IsFailed: the 'failed' entry is All with IsFailed set.
        /// </summary>
        public class OperationTypeItem
        {
            private string m_name;
            /// <summary>
            /// The setter turns null into an empty string. The three-argument constructor writes
            /// m_name directly, so a null name passed there stays null.
            /// </summary>
            public string Name { get { return m_name; } set { m_name = value ?? string.Empty; } }
            
            public OperationTypes OperationType;
            public bool IsFailed { get; set; }

            public OperationTypeItem(OperationTypes type) : this(type, false) 
            {
            }

            public OperationTypeItem(OperationTypes type, bool isFailed) : 
                this(type, isFailed, DisplayFormatter.GetOperationTypeName(type)) 
            { 
            }

            public OperationTypeItem(OperationTypes type, bool isFailed, string name)
            {
                this.m_name = name;
                this.OperationType = type;
                this.IsFailed = isFailed;
            }

            /// <summary>
            /// Compares type and failed flag but ignores Name. It is used as a predicate with
            /// List.Find, so new OperationTypeItem(All, true).MatchesOperation finds the 'failed'
            /// entry whatever its display text.
            /// </summary>
            public bool MatchesOperation(OperationTypeItem item)
            {
                return this.OperationType == item.OperationType && this.IsFailed == item.IsFailed;
            }
        }


        /// <summary>
        /// readonly ToolTip
        /// </summary>
        readonly ToolTip toolTip = new ToolTip();

        /// <summary>
        /// Selected plan
        /// </summary>
        public PlanController SelectedPlan
        {
            set
            {
                // While the three combos are set, m_DoNotFill makes each SelectedIndexChanged →
                // UpdateFilters → FillHistory chain return before querying. The finally clears it,
                // and then a single UpdateFilters runs the query.
                try
                {
                    this.m_DoNotFill = true;
                    OperationTypeItem opTypeItem = new OperationTypeItem(OperationTypes.All);
                    cmbOperationTypes.SelectedItem = ((List<OperationTypeItem>)cmbOperationTypes.DataSource)
                                                   .Find(opTypeItem.MatchesOperation);
                    cmbPlans.SelectedItem = value;
                    // Picks the last-run period. UpdateFilters, called after this block, rebuilds
                    // the period list to suit whether a single plan is selected.
                    cmbPeriod.SelectedItem = ((List<TimePeriodItem>)cmbPeriod.DataSource)
                                            .Find(item => item.PeriodType == TimePeriod.LastRun);
                }
                finally
                {
                    m_DoNotFill = false;
                }
                UpdateFilters();
            }

            // Index 0 holds the all-plans placeholder added by FillPlans, so this getter can
            // return that placeholder as well as a real plan.
            get
            {
                return (PlanController)cmbPlans.SelectedItem;
            }
        }

        /// <summary>
        /// Guards m_filteredReport: FillHistory replaces it on the UI thread, and the two workers
        /// and the CSV export read it.
        /// </summary>
        readonly object m_filteredReportLocker = new object();
        /// <summary>
        /// Every plan known to the control, with the all-plans placeholder first.
        /// FillPlansDataSource copies a subset of it into cmbPlans according to the operation type.
        /// </summary>
        readonly List<PlanController> m_cmbPlansDataSources = new List<PlanController>();

        /// <summary>
        /// Shows the failed operations of the plan's last run
        /// </summary>
        /// <param name="plan">Plan.</param>
        public void SelectPlan(PlanController plan)
        {
            // Works like the SelectedPlan setter but picks the 'failed' entry. It ends with
            // Refresh, which calls FillHistory directly, so the period list is not rebuilt here.
            this.m_DoNotFill = true;
            this.cmbPlans.SelectedItem = plan;
            this.cmbOperationTypes.SelectedItem =
                                    ((List<OperationTypeItem>)cmbOperationTypes.DataSource).Find(
                                    (new OperationTypeItem(OperationTypes.All, true)).MatchesOperation);
            this.cmbPeriod.SelectedItem = ((List<TimePeriodItem>)cmbPeriod.DataSource)
                                                    .Find(item => item.PeriodType == TimePeriod.LastRun);

            m_DoNotFill = false;
            Refresh();
        }

        /// <summary>
        /// Guards m_pendingItems. RetrieveVirtualItem adds to it on the UI thread and the items
        /// worker removes from it.
        /// </summary>
        private object m_pendingItemsLocker = new object();

        /// <summary>
        /// While true, FillHistory returns without querying. Methods that change several combos
        /// save it, set it, and restore it, so they start one query instead of one per combo.
        /// </summary>
        bool m_DoNotFill;

        
        /// <summary>
        /// Plan provider PlanChanged
        /// </summary>
        private void OnHistoryChanged(object sender, PlanChangedEventArgs e)
        {
            // Returns when the designer fields have not been created.
            if (this.cmbPlans == null) return;

            // PlanChanged can be raised on another thread. Invoke runs this handler again on the
            // UI thread and blocks the raising thread until it has finished.
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<PlanChangedEventArgs>(OnHistoryChanged), new[] { sender, e });
                return;
            }

            if (lsvHistory.Items.Count > 0)
            {
                // Emptying the virtual list first stops the view from asking for rows while the
                // plan list is rebuilt.
                lsvHistory.VirtualListSize = 0;
            }

            this.FillPlans();
            
            this.cmbPlans.Refresh();
        }

        /// <summary>
        /// Fills Plans
        /// </summary>
        private void FillPlans()
        {
            // Detaches OnPlanChanged from every plan kept from the previous fill before the list
            // is cleared.
            if (m_cmbPlansDataSources.Count > 0)
            {
                foreach (PlanController plan in m_cmbPlansDataSources)
                {
                    plan.Plan.PlanChanged -= this.OnPlanChanged;
                }
            }

            m_cmbPlansDataSources.Clear();
            // The Graphics is used only to measure plan names. The dropdown is widened to fit the
            // longest name and is never narrower than the combo itself.
            using (Graphics graphics = this.CreateGraphics())
            {
                int planDropDownWidth = this.cmbPlans.Width;

                // Placeholder at index 0 named from resources. FillHistory treats index 0 as
                // Guid.Empty and queries across all plans.
                Plan allPlansItem = new Plan();
                ((BasePlan)allPlansItem).Name = Resources.strAllPlans;
                m_cmbPlansDataSources.Add(new PlanController(allPlansItem));

                foreach (PlanController plan in ErrorReporter.Backup().Plans)
                {
                    SizeF stringSize = graphics.MeasureString(plan.ToString(), this.cmbPlans.Font);
                    int stringWidth = (int)stringSize.Width;
                    if (stringWidth > planDropDownWidth)
                        planDropDownWidth = stringWidth;

                    m_cmbPlansDataSources.Add(plan);
                }

                foreach (PlanController plan in ErrorReporter.Restore().Plans)
                {
                    int stringWidth = (int)graphics.MeasureString(plan.ToString(), this.cmbPlans.Font).Width;
                    if (stringWidth > planDropDownWidth)
                        planDropDownWidth = stringWidth;

                    m_cmbPlansDataSources.Add(plan);
                }

                // Adds the scrollbar width when the combo holds more entries than it shows at
                // once, so the scrollbar does not cover long names.
                planDropDownWidth += (this.cmbPlans.Items.Count > this.cmbPlans.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;

                // Caps the width; for example, a name measuring 1200 pixels gives a 1000-pixel
                // dropdown.
                if( planDropDownWidth > 1000 )
                    planDropDownWidth = 1000;

                this.cmbPlans.DropDownWidth = planDropDownWidth;
            }

            // Rebuilds cmbPlans from m_cmbPlansDataSources through FillPlanSelector. m_DoNotFill
            // is held during that call, so the rebuild starts no query.
            this.OnPlanChanged(this, null);
            cmbPlans.Update();

            // Selects the all-plans placeholder whenever the backup provider reports any plans.
            if (ErrorReporter.Backup().Count > 0)
            {
                cmbPlans.SelectedIndex = 0;
            }
        }

        private void OnPlanChanged(object sender, PlanChangedEventArgs e)
        {
            // Restores the caller's value instead of clearing it, so a call nested inside
            // SelectedPlan or UpdateFilters keeps queries suppressed.
            bool orignDoNotFill = this.m_DoNotFill;
            this.m_DoNotFill = true;
            FillPlanSelector();
            this.m_DoNotFill = orignDoNotFill;
        }

        /// <summary>
        /// Set while FillPlanSelector reprograms cmbPlans. The selection changes this causes then
        /// neither run UpdateFilters nor re-enter FillPlanSelector.
        /// </summary>
        bool m_notUpdateCmbPlansOnSelectedIndexChanged;

        /// <summary>
        /// Fills Group boxes selectors
        /// </summary>
        private void FillPlanSelector()
        {
            if( m_notUpdateCmbPlansOnSelectedIndexChanged )
            {
                return;
            }

            m_notUpdateCmbPlansOnSelectedIndexChanged = true;

            // Remembers the selection before the items are cleared. It is restored if that plan is
            // still listed under the new operation type; otherwise the first entry is chosen.
            PlanController selectedPlan = (PlanController)cmbPlans.SelectedItem;
            OperationTypes operationType =
                ((OperationTypeItem)cmbOperationTypes.SelectedItem).OperationType;
 
            // BeginUpdate and EndUpdate hold off repainting while the items are swapped.
            cmbPlans.BeginUpdate();

            FillPlansDataSource(operationType);

            if (selectedPlan != null && cmbPlans.Items.Contains(selectedPlan))
            {
                cmbPlans.SelectedItem = selectedPlan;
            }
            else if (cmbPlans.Items.Count > 0)
            {
                cmbPlans.SelectedItem = cmbPlans.Items[0];
            }

            cmbPlans.EndUpdate();

            m_notUpdateCmbPlansOnSelectedIndexChanged = false;
        }

        /// <summary>
        /// Keeps BackupPlanController items unless the type is Restore. Keeps CloudPlanItem items
        /// unless the type is Backup or Collect. Always keeps anything that is neither, such as the
        /// placeholder. For example, a backup plan that is not a CloudPlanItem is left out when the
        /// type is Restore.
        /// </summary>
        private void FillPlansDataSource(OperationTypes type)
        {
            this.cmbPlans.ClearItems();

            foreach (PlanController item in m_cmbPlansDataSources)
            {
                if (item is BackupPlanController && type != OperationTypes.Restore)
                {
                    this.cmbPlans.AddItem(item, 0);
                }
                else if (item is CloudPlanItem && type != OperationTypes.Backup && type != OperationTypes.Collect)
                {
                    this.cmbPlans.AddItem(item, 2);
                }
                else if(!(item is BackupPlanController) && !(item is CloudPlanItem))
                {
                    this.cmbPlans.AddItem(item, -1);
                }

            }
        }

        /// <summary>
        /// Adjusts the time periods to the plan selection and fills the history
        /// </summary>
        private void UpdateFilters()
        {
            bool hasLastRun = false;
            // Index 0 is the all-plans placeholder, so only a higher index counts as a single
            // plan.
            bool isPlanSelected = cmbPlans.SelectedIndex > 0;
            if (cmbPeriod.SelectedItem == null)
                return;

            TimePeriod selectedPeriod = ((TimePeriodItem)cmbPeriod.SelectedItem).PeriodType;
            bool orignDoNotFill = m_DoNotFill;
            // Suppresses the fills that rebuilding cmbPeriod and cmbPlans below would set off. The
            // single FillHistory at the end runs once the caller's flag is restored.
            m_DoNotFill = true;

            foreach (TimePeriodItem item in cmbPeriod.Items)
            {
                if (item.PeriodType == TimePeriod.LastRun)
                {
                    hasLastRun = true;
                    break;
                }
            }

            // LastRun is offered only for a single plan. Switching from a plan on LastRun to all
            // plans rebuilds the list without LastRun and falls back to LastDay. Switching from
            // all plans to a plan adds LastRun and keeps the current period. When the list already
            // fits, it is left as it is.
            if (hasLastRun && !isPlanSelected)
            {
                if (selectedPeriod == TimePeriod.LastRun)
                    selectedPeriod = TimePeriod.LastDay;
                FillTimePeriods(false, selectedPeriod);
            }
            else if (!hasLastRun)
            {
                if (isPlanSelected)
                    FillTimePeriods(true, selectedPeriod);
            }

            FillPlanSelector();
            m_DoNotFill = orignDoNotFill;
            // Queries unless an outer caller still holds m_DoNotFill.
            FillHistory();
        }

        /// <summary>
        /// FillHistory
        /// </summary>
        private void FillHistory()
        {
            if (cmbPlans.SelectedItem == null)
                return;

            if( m_DoNotFill )
            {
                return;
            }

            OperationTypeItem selectedOperationType = (OperationTypeItem)cmbOperationTypes.SelectedItem;
            TimePeriodItem selectedTimePeriod = (TimePeriodItem)cmbPeriod.SelectedItem;
            // Index 0 maps to Guid.Empty, which selects the all-plans query below.
            Guid planId = (cmbPlans.SelectedIndex != 0) ? ((PlanController)cmbPlans.SelectedItem).Plan.ID : Guid.Empty;

            try
            {
                // Pumps messages instead of blocking. The workers' completion handlers and their
                // Invoke calls run on the UI thread, so they can still be delivered while this
                // waits.
                while (this.m_backgroundRetrievingCountWorker.IsBusy)
                {
                    Application.DoEvents();
                }

                // The items worker checks CancellationPending between pending indexes, so after
                // this call it stops at its next step.
                this.m_backgoundRetrievingItemsWorker.CancelAsync();
                while (this.m_backgoundRetrievingItemsWorker.IsBusy)
                {
                    Application.DoEvents();
                }

                // Empties the view before the report is replaced, so the list view asks for no
                // rows while the query changes.
                this.lsvHistory.VirtualListSize = 0;

                // The pending indexes refer to rows of the report about to be replaced, so they
                // are dropped.
                lock (m_pendingItemsLocker)
                {
                    m_pendingItems.Clear();
                }

                if (planId == Guid.Empty)
                {
                    //all plans
                    lock (m_filteredReportLocker)
                    {
                        m_filteredReport = ReportQuery.CreateReport(selectedOperationType.OperationType,
                                                                      selectedOperationType.IsFailed,
                                                                      selectedTimePeriod.FromTime,
                                                                      m_ordering);
                    }
                }
                else if (selectedTimePeriod.PeriodType == TimePeriod.LastRun)
                {
                    // Last-run query for one plan: it passes true as the fourth argument with
                    // DateTime.MinValue as start. The period query below passes false and
                    // FromTime.
                    lock (m_filteredReportLocker)
                    {
                        m_filteredReport = ReportQuery.CreateReport(planId, 
                                                                      selectedOperationType.OperationType,
                                                                      selectedOperationType.IsFailed, 
                                                                      true,
                                                                      false,
                                                                      DateTime.MinValue, 
                                                                      m_ordering);
                    }
                }
                else
                {
                    lock (m_filteredReportLocker)
                    {
                        m_filteredReport = ReportQuery.CreateReport(planId, 
                                                                      selectedOperationType.OperationType,
                                                                      selectedOperationType.IsFailed, 
                                                                      false, 
                                                                      false,
                                                                      selectedTimePeriod.FromTime, 
                                                                      m_ordering);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed query is logged and reported. The code then goes on to start the count
                // worker against whatever m_filteredReport currently holds.
                ErrorLogger.Error(Localization.StringTable.HistoryFillFailed(), ex);
                MessageBox.Show(ErrorReporter.MainWindow(), Resources.strErrorOnFillingHistoryList, 
                                EngineSettings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            

            // m_WorkCompleted is cleared when a worker run starts and set by both completion
            // handlers. Waiting here keeps RunWorkerAsync from being called while a run is still
            // marked active.
            while (!m_WorkCompleted)
            {
                Application.DoEvents();
            }

            this.m_WorkCompleted = false;
            this.m_backgroundRetrievingCountWorker.RunWorkerAsync();

            // Filters and export stay disabled until FillView_Completed, so no second fill can be
            // started while counting.
            this.btnToCSV.Enabled = false;
            this.cmbOperationTypes.Enabled = false;
            this.cmbPlans.Enabled = false;
            this.cmbPeriod.Enabled = false;
        }


        /// <summary>
        /// Auto resize columns.
        /// </summary>
        private void ResizeColumns()
        {
            foreach (ColumnHeader col in lsvHistory.Columns)
            {
                col.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }
    
        /// <summary>
        /// Fills time periods
        /// </summary>
        /// <param name="isPlanSelected">Plan is selected.</param>
        /// <param name="selectedItem">Selected timePeriod.</param>
        private void FillTimePeriods(bool isPlanSelected, TimePeriod selectedItem)
        {
            // Builds the list in a fixed order: AllTime, then LastRun only when a plan is
            // selected, then LastDay, LastWeek, LastMonth.
            List<TimePeriodItem> items = new List<TimePeriodItem>();
            items.Add(new TimePeriodItem(TimePeriod.AllTime));
            if (isPlanSelected)
                items.Add(new TimePeriodItem(TimePeriod.LastRun));
            items.Add(new TimePeriodItem(TimePeriod.LastDay));
            items.Add(new TimePeriodItem(TimePeriod.LastWeek));
            items.Add(new TimePeriodItem(TimePeriod.LastMonth));

            // A new DataSource replaces the items and can raise SelectedIndexChanged, which calls
            // UpdateFilters.
            cmbPeriod.DataSource = items;
            cmbPeriod.DisplayMember = "Name";
            
            // Selects the requested period. If it is not in the list, as with LastRun when
            // isPlanSelected is false, the selection left by the data binding stays.
            for (int i = 0; i < cmbPeriod.Items.Count; i++)
            {
                if (((TimePeriodItem)cmbPeriod.Items[i]).PeriodType == selectedItem)
                {
                    cmbPeriod.SelectedIndex = i;

                    return;
                }
            }
        }

        #region --== BackgoundRetrievingItemsWorker operations ==--
        /// <summary>
        /// Loads rows that the list view asked for but whose page is not present. It shares
        /// m_WorkCompleted with the count worker, and FillHistory waits on that flag.
        /// </summary>
        System.ComponentModel.BackgroundWorker m_backgoundRetrievingItemsWorker;
        /// <summary>
        /// Row indexes that RetrieveVirtualItem could not serve. The items worker drains them from
        /// a snapshot.
        /// </summary>
        HashSet<int> m_pendingItems = new HashSet<int>();
        // ReSharper disable once InconsistentNaming
        volatile bool m_WorkCompleted = true;

        /// <summary>
        /// Hides Control.Refresh with new, so only calls through this type rerun the query. A call
        /// through a Control reference still reaches the base repaint.
        /// </summary>
        public new void Refresh()
        {
            this.FillHistory();
        }

        /// <summary>
        /// BackgroundWorker.RunWorkerCompleted
        /// </summary>
        private void backgoundRetrievingItemsWorker_Completed(object sender,
                                                              RunWorkerCompletedEventArgs e)
        {
            // Set before the error check, so a FillHistory waiting on this flag resumes even when
            // loading failed.
            m_WorkCompleted = true;

            if (e.Error != null)
            {
                ErrorLogger.Error(Localization.StringTable.HistoryItemsFailed(), e.Error);

                lsvHistory.VirtualListSize = 0;
                MessageBox.Show(ErrorReporter.MainWindow(), Resources.strErrorOnFillingHistoryList, 
                                EngineSettings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Redrawing makes the list view request the visible rows again, which replaces the
            // placeholder rows.
            lsvHistory.Refresh();
        }

        /// <summary>
        /// Sort order passed to every ReportQuery. lsvHistory_ColumnClick changes it and refills.
        /// </summary>
        readonly ReportOrdering m_ordering;
        /// <summary>
        /// BackgroundWorker.DoWork
        /// </summary>
        private void backgoundRetrievingItemsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            RetrieveVirtualItemEventArgs arg = (RetrieveVirtualItemEventArgs)e.Argument;
            int pendingItemsCount;
            int[] persistentItems = null;
            // Copies the pending indexes under the lock, so the UI thread can keep adding new ones
            // while this loop runs.
            lock (m_pendingItemsLocker)
            {
                pendingItemsCount = m_pendingItems.Count;
                if (pendingItemsCount != 0)
                {
                    persistentItems = new int[pendingItemsCount];
                    m_pendingItems.CopyTo(persistentItems);
                }
            }

            if (persistentItems != null)
            {
                int firstVisible = 0; 
                // TopItem must be read on the UI thread. Invoke blocks the worker until it
                // returns, which works because FillHistory pumps messages while it waits.
                this.Invoke(new Action(() => firstVisible = lsvHistory.TopItem.Index));

                int? lastProcessedItem = null;
                foreach (int item in persistentItems)
                {
                    if (m_backgoundRetrievingItemsWorker.CancellationPending)
                        break;

                    lock (m_pendingItemsLocker)
                    {
                        // Removed before loading, so if the list view asks for the same index
                        // again later, it is queued again.
                        m_pendingItems.Remove(item);
                    }

                    // An index whose page is already present needs no loading.
                    if (m_filteredReport.PageExists(item))
                        continue;

                    //check for stop condition
                    if (firstVisible == item)
                    {
                        lock (m_filteredReportLocker)
                        {
                            // Only the indexed read on m_filteredReport, made under the lock,
                            // matters here; the local is never used.
                            ReportItem tempReport = ((IList<ReportItem>)m_filteredReport)[item];
                        }
                        break;
                    }

                    // Asks the native list view whether the row is on screen. A visible row is
                    // read at once and ends the pass; a row off screen is only remembered.
                    bool inOrginalList = false;
                    this.Invoke(new Action(()=>
                        inOrginalList = ListViewNative.IsItemVisible(lsvHistory, item)
                        ));

                    if (inOrginalList)
                    {
                        lock (m_filteredReportLocker)
                        {
                            ReportItem tempReport = ((IList<ReportItem>)m_filteredReport)[item];
                        }
                        break;
                    }

                    // After the loop, only the last off-screen index examined is read. For
                    // example, if pending rows 40, 41 and 42 come out in that order, are all off
                    // screen and lack pages, only 42 is read.
                    lastProcessedItem = item;
                }

                if (lastProcessedItem.HasValue)
                {
                    lock (m_filteredReportLocker)
                    {
                        ReportItem tempReport = ((IList<ReportItem>)m_filteredReport)[lastProcessedItem.Value];
                    }
                }
            }
        }

        #endregion

        #region Reporting

        /// <summary>
        /// The current query result. FillHistory replaces it; both workers, RetrieveVirtualItem and
        /// the CSV export read it. The constructor sets it to a new ReportStore.
        /// </summary>
        private ReportSet<ReportItem> m_filteredReport;

        private void FillView_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            // The combos are re-enabled on both paths, but btnToCSV is re-enabled only on success.
            m_WorkCompleted = true;
            this.cmbOperationTypes.Enabled = true;
            this.cmbPlans.Enabled = true;
            this.cmbPeriod.Enabled = true;

            if (e.Error != null)
            {
                ErrorLogger.Error(Localization.StringTable.HistoryCountFailed(), e.Error);
                lsvHistory.VirtualListSize = 0;
                MessageBox.Show(ErrorReporter.MainWindow(), Resources.strErrorOnFillingHistoryList, 
                                EngineSettings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The boxed count from FillView_Started; a count of 0 leaves export disabled and the
            // list empty.
            btnToCSV.Enabled = ((int)e.Result) > 0;
            lsvHistory.BeginUpdate();
            this.lsvHistory.VirtualListSize = (int)e.Result;
            lsvHistory.EndUpdate();
        }

        readonly BackgroundWorker m_backgroundRetrievingCountWorker;

        private void FillView_Started(object sender, DoWorkEventArgs e)
        {
            // Reads Count on the worker thread under the lock, so FillHistory cannot swap the
            // report in the middle of the read.
            lock (m_filteredReportLocker)
            {
                e.Result = ((ICollection<ReportItem>)m_filteredReport).Count;
            }
        }

        private ListViewItem MakeListViewItem(ReportItem currentItem)
        {
            // Builds one row with subitems in the designer's column order: operation, file, size,
            // finish, duration, modification, message.
            string operationName = DisplayFormatter.GetOperationTypeName(currentItem.GetOperationType());

            ListViewItem item = new ListViewItem(operationName);
            item.ImageIndex = m_ImageListIcons(currentItem.GetMessage(), currentItem.GetOperationType());
            var timespan = new TimeSpan(0, 0, 0, currentItem.GetTotalSeconds());

            item.SubItems.AddRange(new String[] {
                currentItem.GetFileName(),
                DisplayFormatter.FormatSize(currentItem.GetSize()),
                currentItem.GetFinishTime().Year < 3000 ? currentItem.GetFinishTime().ToString() : Resources.strNA,
                timespan.TotalSeconds > 0 ? timespan.ToString() : new TimeSpan(0).ToString(),
                currentItem.GetModificationDate().ToString(),
                currentItem.GetMessage()
                }); 

            // The tooltip text is kept only when there is a message. The hover handler shows it
            // only for icons 3 and 4.
            if (string.IsNullOrEmpty(currentItem.GetMessage()) == false)
                item.ToolTipText = currentItem.GetMessage();

            return item;
        }

        /// <summary>
        /// ListView.RetrieveVirtualItem
        /// </summary>    
        private void lsvHistory_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {

            // Runs on the UI thread for each row the list view draws and must always set e.Item,
            // either a real row or a placeholder.
            if (m_filteredReport.PageExists(e.ItemIndex))
            {
                ReportItem currentItem = ((IList<ReportItem>)m_filteredReport)[e.ItemIndex];
                ListViewItem item = MakeListViewItem(currentItem);
                e.Item = item;
            }
            else
            {
                // A HashSet ignores duplicates anyway, so the Contains check only skips a
                // redundant Add.
                lock (m_pendingItemsLocker)
                {
                    if (!m_pendingItems.Contains(e.ItemIndex))
                        m_pendingItems.Add(e.ItemIndex);
                }
                // Starts the loader only when it is idle. The worker snapshots the set once, so an
                // index added during a run waits for a later miss to start a new run.
                if (!m_backgoundRetrievingItemsWorker.IsBusy)
                {
                    // Cleared before the start, so FillHistory waits for this run's completion
                    // handler.
                    m_WorkCompleted = false;
                    m_backgoundRetrievingItemsWorker.RunWorkerAsync(e);
                }
                e.Item = new ListViewItem(Resources.strItemIsBeingRetrieved);
                // Six N/A subitems plus the text give the seven columns of a real row.
                e.Item.SubItems.AddRange(new string[] { Resources.strNA, Resources.strNA, Resources.strNA, Resources.strNA, Resources.strNA, Resources.strNA });
            }
        }
        #endregion

        /// <summary>
        /// Picks the icon from the operation type and whether a message is present: Backup 0 or 3
        /// with a message, Restore 2 or 4, Disk_Image 11 or 12, Move 9 or 10. Collect is always 1,
        /// and any other type gets 0.
        /// </summary>
        private int m_ImageListIcons(String information, OperationTypes type)
        {
            switch (type)
            {
                case OperationTypes.Backup:
                    return ((String.IsNullOrEmpty(information) == false) ? 3 : 0);

                case OperationTypes.Collect:
                    return 1;

                case OperationTypes.Restore:
                    return (String.IsNullOrEmpty(information) == false) ? 4 : 2;

                case OperationTypes.Disk_Image:
                    return (String.IsNullOrEmpty(information) == false) ? 12 : 11;

                case OperationTypes.Move:
                    return (String.IsNullOrEmpty(information) == false) ? 10 : 9;
            }

            return 0;
        }
        
        #region --== GUI Event processing ==--

        public HistoryVirtualControl()
        {
            // The workers, ordering and empty report are created before InitializeComponent and
            // the combo setup. FillPlans and UpdateFilters at the end of the constructor reach
            // FillHistory, which uses them.
            m_backgoundRetrievingItemsWorker = new BackgroundWorker(); 
            m_backgoundRetrievingItemsWorker.WorkerSupportsCancellation = true;
            m_backgoundRetrievingItemsWorker.DoWork += this.backgoundRetrievingItemsWorker_DoWork;
            m_backgoundRetrievingItemsWorker.WorkerSupportsCancellation = true;
            m_backgoundRetrievingItemsWorker.RunWorkerCompleted += this.backgoundRetrievingItemsWorker_Completed;
            m_WorkCompleted = true;

            // Default sort is by date, newest first, matching the descending arrow set on column 3
            // (finish) below.
            m_ordering = new ReportOrdering();
            m_ordering.SetSortKey(SortKey.DateTime);
            m_ordering.Direction = SortDirection.Descending;
            m_backgroundRetrievingCountWorker = new BackgroundWorker();
            m_backgroundRetrievingCountWorker.WorkerSupportsCancellation = true;
            m_backgroundRetrievingCountWorker.DoWork += this.FillView_Started;
            m_backgroundRetrievingCountWorker.RunWorkerCompleted += this.FillView_Completed;
            m_filteredReport = new ReportStore<ReportItem>();

            InitializeComponent();
            toolTip.UseAnimation = false;

            // With no backup provider the constructor stops here: there are no PlanChanged
            // subscriptions, and the operation, period and plan combos are left unfilled.
            if (ErrorReporter.Backup() == null)
                return;

            ErrorReporter.Backup().PlanChanged += new EventHandler<PlanChangedEventArgs>(OnHistoryChanged);
            ErrorReporter.Restore().PlanChanged += new EventHandler<PlanChangedEventArgs>(OnHistoryChanged);
           
            for (int i = 0; i < lsvHistory.Columns.Count; i++)
            {
                lsvHistory.Columns[i].Tag = 1;
            }

            // Shows a descending sort arrow only on column 3, the finish column.
            for (int i = 0; i < lsvHistory.Columns.Count; i++)
            {
                ListViewNative.SetColumnSortOrder(this.lsvHistory,
                    i,
                    i == 3 ? SortOrder.Descending : SortOrder.None);
            }

            // The last entry is the 'failed' filter: All with IsFailed set, named from resources
            // instead of DisplayFormatter.
            List<OperationTypeItem> items = new List<OperationTypeItem>();
            items.Add(new OperationTypeItem(OperationTypes.All));
            items.Add(new OperationTypeItem(OperationTypes.Backup));
            items.Add(new OperationTypeItem(OperationTypes.Restore));
            items.Add(new OperationTypeItem(OperationTypes.Collect));
            items.Add(new OperationTypeItem(OperationTypes.Disk_Image));
            items.Add(new OperationTypeItem(OperationTypes.Move));
            items.Add(new OperationTypeItem(OperationTypes.All, true, Resources.strFailed));

            cmbOperationTypes.DataSource = items;
            cmbOperationTypes.DisplayMember = "Name";

            // Starts without LastRun and selects LastDay, since no single plan is chosen yet.
            FillTimePeriods(false, TimePeriod.LastDay);
            cmbOperationTypes.SelectedItem = ((List<OperationTypeItem>)cmbOperationTypes.DataSource)
                                            .Find((new OperationTypeItem(OperationTypes.All)).MatchesOperation);

            FillPlans();

            lsvHistory.HideSelection = true;

            // Runs the first query with the starting filters.
            UpdateFilters();
        }

        private void HistoryForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Wired to lsvHistory.KeyUp; F5 reruns the current query.
            if (e.KeyCode != Keys.F5)
                return;

            this.FillHistory();
        }

        /// <summary>
        /// Clears every arrow first, then only the size column (2) and finish column (3) sort.
        /// Clicking the column that already holds the sort key reverses the direction; clicking the
        /// other one sets its key. Size maps to SortKey.Default and finish to SortKey.DateTime.
        /// Clicking any other column leaves no arrow but still refills.
        /// </summary>
        private void lsvHistory_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            for (int i = 0; i < lsvHistory.Columns.Count; i++)
            {
                ListViewNative.SetColumnSortOrder(this.lsvHistory, i, SortOrder.None);
            }

            if (e.Column == 2)
            {
                if (this.m_ordering.GetSortKey() == SortKey.Default)
                {
                    this.m_ordering.Reverse();
                }
                else
                {
                    this.m_ordering.SetSortKey(SortKey.Default);
                }
            }
            
            if (e.Column == 3)
            {
                if (this.m_ordering.GetSortKey() == SortKey.DateTime)
                {
                    this.m_ordering.Reverse();
                }
                else
                {
                    this.m_ordering.SetSortKey(SortKey.DateTime);
                }
            }

            SortOrder sort = this.m_ordering.Direction == SortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
            if (e.Column == 2 || e.Column == 3)
                ListViewNative.SetColumnSortOrder(this.lsvHistory, e.Column, sort);

            this.FillHistory();
        }

        void lsvHistory_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            // Shows the tooltip only for icons 3 and 4, which m_ImageListIcons gives to backups
            // and restores with a message. Any other row hides it.
            if (e.Item.ImageIndex != 3 && e.Item.ImageIndex != 4 )
            {
                toolTip.Hide(this);
                return;
            }

            Point cursorPositionClient = lsvHistory.PointToClient(new Point(
                                    (Cursor.Position.X + Cursor.HotSpot.X),
                                    (Cursor.Position.Y + Cursor.HotSpot.Y)));

            // Placed at the cursor hotspot in list coordinates and shown for 5.5 seconds.
            toolTip.Show(e.Item.ToolTipText, 
                        lsvHistory,
                        cursorPositionClient.X,
                        cursorPositionClient.Y,
                        5500);
        }

        void lsvHistory_MouseLeave(object sender, EventArgs e)
        {
            toolTip.Hide(this);
        }


        private void btnToCSV_Click(object sender, EventArgs e)
        {
            try
            {
                // Export runs inside ProgressForm through UnloadReport_DoWork, with the chosen
                // path as Argument. The dialog result then leads to a cancelled notice, the form's
                // error, or a success message.
                if (saveDialog.ShowDialog(this) == DialogResult.OK)
                {
                    ProgressForm form = new ProgressForm();
                    form.Text = ErrorReporter.GetProductName();
                    form.Argument = saveDialog.FileName;
                    form.DoWork = UnloadReport_DoWork;
                    form.ChangeProgress(0, Resources.strHistoryControl_GenerationCSVProgress);
                    DialogResult result = form.ShowModal(this);
                    if (result == DialogResult.Cancel)
                    {
                        MessageBox.Show(this, Resources.strOperationWasCancelled, ErrorReporter.GetProductName(),
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (form.Error != null)
                    {
                        ErrorReporter.ShowException(this, form.Error);
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format(Resources.strHistoryControl_CSVReportHasBeenGenerated, saveDialog.FileName),
                                        ErrorReporter.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Error(Localization.StringTable.HistoryExportFailed(), ex);
                ErrorReporter.ShowException(this, ex);
            }
        }

        private void UnloadReport_DoWork(object sender, DoWorkEventArgs e)
        {
            // Holds the report lock for the whole export, so a FillHistory that replaces
            // m_filteredReport waits until the export ends.
            lock(m_filteredReportLocker)
            {
                ReportCsvExporter.Export(m_filteredReport, (string)e.Argument);
            }
        }

        /// <summary>
        /// ComboBox.SelectedIndexChanged
        /// </summary>
        void cmbPeriod_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateFilters();
        }

        /// <summary>
        /// ComboBox.SelectedIndexChanged
        /// </summary>
        void cmbPlans_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Ignored while FillPlanSelector rebuilds the list.
            if (m_notUpdateCmbPlansOnSelectedIndexChanged)
            {
                return;
            }

            UpdateFilters();
        }

        /// <summary>
        /// ComboBox cmbOperationTypes_SelectedIndexChanged
        /// </summary>
        void cmbOperationTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new operation type first refilters the plan list, since some plan kinds drop out,
            // and then UpdateFilters runs the query.
            this.OnPlanChanged(this, null);
            this.UpdateFilters();
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer;
        private ImageComboBox cmbPlans;
        private System.Windows.Forms.ComboBox cmbPeriod;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbOperationTypes;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView lsvHistory;
        private System.Windows.Forms.ColumnHeader operation;
        private System.Windows.Forms.ColumnHeader file;
        private System.Windows.Forms.ColumnHeader size;
        private System.Windows.Forms.ColumnHeader finish;
        private System.Windows.Forms.ColumnHeader duration;
        private System.Windows.Forms.ColumnHeader modification;
        private System.Windows.Forms.ColumnHeader message;
        private System.Windows.Forms.Button btnToCSV;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.SaveFileDialog saveDialog;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. cmbPlans is owner-drawn and uses the same imageList as lsvHistory, and
        /// the list view runs in virtual mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryVirtualControl));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.btnToCSV = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.cmbPeriod = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbOperationTypes = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lsvHistory = new System.Windows.Forms.ListView();
            this.operation = new System.Windows.Forms.ColumnHeader();
            this.file = new System.Windows.Forms.ColumnHeader();
            this.size = new System.Windows.Forms.ColumnHeader();
            this.finish = new System.Windows.Forms.ColumnHeader();
            this.duration = new System.Windows.Forms.ColumnHeader();
            this.modification = new System.Windows.Forms.ColumnHeader();
            this.message = new System.Windows.Forms.ColumnHeader();
            this.saveDialog = new System.Windows.Forms.SaveFileDialog();
            this.cmbPlans = new ImageComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.btnToCSV);
            this.splitContainer.Panel1.Controls.Add(this.cmbPlans);
            this.splitContainer.Panel1.Controls.Add(this.cmbPeriod);
            this.splitContainer.Panel1.Controls.Add(this.label3);
            this.splitContainer.Panel1.Controls.Add(this.cmbOperationTypes);
            this.splitContainer.Panel1.Controls.Add(this.label2);
            this.splitContainer.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.lsvHistory);
            this.splitContainer.TabStop = false;
            // 
            // btnToCSV
            // 
            resources.ApplyResources(this.btnToCSV, "btnToCSV");
            this.btnToCSV.Name = "btnToCSV";
            this.btnToCSV.UseVisualStyleBackColor = true;
            this.btnToCSV.Click += new System.EventHandler(this.btnToCSV_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, Localization.StringTable.HistoryImage0());
            this.imageList.Images.SetKeyName(1, Localization.StringTable.HistoryImage1());
            this.imageList.Images.SetKeyName(2, Localization.StringTable.HistoryImage2());
            this.imageList.Images.SetKeyName(3, Localization.StringTable.HistoryImage3());
            this.imageList.Images.SetKeyName(4, Localization.StringTable.HistoryImage4());
            this.imageList.Images.SetKeyName(5, Localization.StringTable.HistoryImage5());
            this.imageList.Images.SetKeyName(6, Localization.StringTable.HistoryImage6());
            this.imageList.Images.SetKeyName(7, Localization.StringTable.HistoryImage3());
            this.imageList.Images.SetKeyName(8, Localization.StringTable.HistoryImage4());
            this.imageList.Images.SetKeyName(9, Localization.StringTable.HistoryImage9());
            this.imageList.Images.SetKeyName(10, Localization.StringTable.HistoryImage10());
            this.imageList.Images.SetKeyName(11, Localization.StringTable.HistoryImage11());
            this.imageList.Images.SetKeyName(12, Localization.StringTable.HistoryImage12());
            // 
            // cmbPeriod
            // 
            this.cmbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPeriod.FormattingEnabled = true;
            resources.ApplyResources(this.cmbPeriod, "cmbPeriod");
            this.cmbPeriod.Name = "cmbPeriod";
            this.cmbPeriod.SelectedIndexChanged += new System.EventHandler(this.cmbPeriod_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cmbOperationTypes
            // 
            this.cmbOperationTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOperationTypes.FormattingEnabled = true;
            resources.ApplyResources(this.cmbOperationTypes, "cmbOperationTypes");
            this.cmbOperationTypes.Name = "cmbOperationTypes";
            this.cmbOperationTypes.SelectedIndexChanged += new System.EventHandler(this.cmbOperationTypes_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lsvHistory
            // 
            resources.ApplyResources(this.lsvHistory, "lsvHistory");
            this.lsvHistory.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.operation,
            this.file,
            this.size,
            this.finish,
            this.duration,
            this.modification,
            this.message});
            this.lsvHistory.FullRowSelect = true;
            this.lsvHistory.Name = "lsvHistory";
            this.lsvHistory.SmallImageList = this.imageList;
            this.lsvHistory.UseCompatibleStateImageBehavior = false;
            this.lsvHistory.View = System.Windows.Forms.View.Details;
            this.lsvHistory.VirtualMode = true;
            this.lsvHistory.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lsvHistory_ColumnClick);
            this.lsvHistory.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.lsvHistory_ItemMouseHover);
            this.lsvHistory.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lsvHistory_RetrieveVirtualItem);
            this.lsvHistory.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HistoryForm_KeyUp);
            this.lsvHistory.MouseLeave += new System.EventHandler(this.lsvHistory_MouseLeave);
            // 
            // operation
            // 
            resources.ApplyResources(this.operation, "operation");
            // 
            // file
            // 
            resources.ApplyResources(this.file, "file");
            // 
            // size
            // 
            resources.ApplyResources(this.size, "size");
            // 
            // finish
            // 
            resources.ApplyResources(this.finish, "finish");
            // 
            // duration
            // 
            resources.ApplyResources(this.duration, "duration");
            // 
            // modification
            // 
            resources.ApplyResources(this.modification, "modification");
            // 
            // message
            // 
            resources.ApplyResources(this.message, "message");
            // 
            // saveDialog
            // 
            this.saveDialog.DefaultExt = Localization.StringTable.HistoryExportExtension();
            resources.ApplyResources(this.saveDialog, "saveDialog");
            // 
            // cmbPlans
            // 
            this.cmbPlans.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbPlans.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPlans.FormattingEnabled = true;
            this.cmbPlans.ItemImages = this.imageList;
            resources.ApplyResources(this.cmbPlans, "cmbPlans");
            this.cmbPlans.Name = "cmbPlans";
            this.cmbPlans.SelectedIndexChanged += new System.EventHandler(this.cmbPlans_SelectedIndexChanged);
            // 
            // HistoryVirtualControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "HistoryVirtualControl";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
