using System;
using System.Windows.Forms;
using TorbeRo.Backup.Engine;

namespace TorbeRo.Backup.Console.Controls.Pages
{
    /// <summary>
    /// The Welcome tab once an account exists: a line per backup plan, and the online help link.
    /// </summary>
    public class OverviewPage : UserControl, IRefreshable
    {
        private readonly FlowLayoutPanel m_plans = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false
        };
        private readonly LinkLabel m_help = new LinkLabel { Text = "Online help", Dock = DockStyle.Bottom, Name = "lnkHelp" };
        private EventHandler m_update;

        public OverviewPage()
        {
            Controls.Add(m_plans);
            Controls.Add(m_help);
            m_help.LinkClicked += (s, e) => m_update?.Invoke(this, EventArgs.Empty);
        }

        public void SetOnUpdateEvent(EventHandler handler)
        {
            m_update = handler;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A plan line waits until the main control releases the UI-initialised wait, which it
            // does in the Load of the page hosting this one, after this Load: fill after that.
            if (EngineSettings.IsUIInitialized())
                Refresh();
            else
                BeginInvoke((MethodInvoker)Refresh);
        }

        public new void Refresh()
        {
            m_plans.Controls.Clear();
            if (ErrorReporter.Backup() == null)
            {
                return;
            }
            foreach (PlanController controller in ErrorReporter.Backup().Plans)
            {
                PlanControlOverview line = ((BackupPlanController)controller).GetPlanControl(false);
                line.Width = 600;
                m_plans.Controls.Add(line);
            }
        }
    }
}
