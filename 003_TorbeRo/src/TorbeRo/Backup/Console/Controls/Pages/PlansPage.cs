using System;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls.Pages
{
    /// <summary>
    /// A scrolling column of plan cards, one per plan of a plan list; rebuilt when the list changes.
    /// </summary>
    public class PlansPage : UserControl, IRefreshable
    {
        private readonly Func<PlanList> m_plans;
        private readonly FlowLayoutPanel m_cards = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false
        };
        private PlanList m_list;

        protected PlansPage(Func<PlanList> plans)
        {
            m_plans = plans;
            Controls.Add(m_cards);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_list = m_plans();
            if (m_list != null)
            {
                // A closed window's page stays subscribed to its list; it no longer repaints.
                m_list.PlanChanged += (s, a) => { if (IsHandleCreated) BeginInvoke((MethodInvoker)FillCards); };
                FillCards();
            }
        }

        private void FillCards()
        {
            m_cards.SuspendLayout();
            while (m_cards.Controls.Count > 0)
            {
                m_cards.Controls[0].Dispose();
            }
            foreach (PlanController controller in m_list.Plans)
            {
                m_cards.Controls.Add(controller.GetPlanControl(false));
            }
            m_cards.ResumeLayout();
        }

        public new void Refresh()
        {
            if (m_list != null)
            {
                m_list.Reload();
            }
        }
    }
}
