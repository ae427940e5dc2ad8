using System;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Status;

namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// The card of one plan: the header (run/stop, next run) from BasePlanControl, and in its details the
    /// plan's links (edit, delete, history, failed items, report an issue) and its last result.
    /// </summary>
    public class PlanControl : BasePlanControl
    {
        private readonly Label m_result = new Label { AutoSize = true };
        private readonly PlanErrorUnexpectedControl m_error = new PlanErrorUnexpectedControl { Visible = false, Dock = DockStyle.Fill };

        public PlanControl()
        {
            FlowLayoutPanel links = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            AddLink(links, "Edit", (s, e) => OnOpenPlanLinkClicked(s, null));
            AddLink(links, "Delete", (s, e) => planContext.DeletePlan(FindForm()));
            AddLink(links, "History", (s, e) => OnPlanChanged());
            AddLink(links, "Failed items of the last run", (s, e) => OnStatusChanged());
            AddLink(links, "Report an issue", OnFeedbackClicked);
            links.Controls.Add(m_result);
            splitContainer.Panel1.Controls.Add(links);
            splitContainer.Panel2.Controls.Add(m_error);
            m_error.AddSendDiagnosticLog(OnFeedbackClicked);
        }

        private static void AddLink(Control parent, string text, EventHandler click)
        {
            LinkLabel link = new LinkLabel { Text = text, AutoSize = true };
            link.LinkClicked += (s, e) => click(s, e);
            parent.Controls.Add(link);
        }

        public override void SetPlanInfo()
        {
            base.SetPlanInfo();
            if (planContext != null)
            {
                UpdateSummary();
            }
        }

        public override void OnPlanInfoChanged()
        {
            SetStatus();
        }

        /// <summary>
        /// Running shows Stop; the last run's result colours the card and a failure shows its message.
        /// </summary>
        protected override void SetStatus()
        {
            ExecutionStatus result = ExecutionStatus.Inactive;
            bool known = copyStatus != null && Enum.TryParse(copyStatus.LastRunResult, out result);
            isRunning = copyStatus != null && copyStatus.IsRunning;
            planState = !known ? PlanState.Neutral
                : (result == ExecutionStatus.Success || result == ExecutionStatus.Warning) ? PlanState.Success : PlanState.Failure;
            m_result.Text = copyStatus == null ? string.Empty : copyStatus.LastRunResult;
            m_error.Visible = planState == PlanState.Failure && !string.IsNullOrEmpty(copyStatus.Description);
            if (m_error.Visible)
            {
                m_error.Message = copyStatus.Description;
            }
            base.SetStatus();
        }
    }
}
