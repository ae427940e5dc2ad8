using System;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// One line of the overview page for a backup plan: its name, next run and last result, or the
    /// progress of a simulated run.
    /// </summary>
    public class PlanControlOverview : UserControl
    {
        private readonly Label m_text = new Label { Dock = DockStyle.Fill, AutoEllipsis = true };
        private readonly PlanController m_controller;
        private string m_simulation = string.Empty;

        public PlanControlOverview(PlanController controller)
        {
            m_controller = controller;
            Height = 24;
            Controls.Add(m_text);
            EnginePlan = controller.Plan;
        }

        public BasePlan EnginePlan
        {
            set
            {
                string result = value.Status == null ? string.Empty : value.Status.LastRunResult;
                m_text.Text = string.Join("   ", value.Name, PlanController.FormatNextRunTime(value), result, m_simulation);
            }
        }

        public void UpdateSimulationStatus(bool simulate, int status, TimeSpan timeLeft)
        {
            m_simulation = simulate ? string.Format("{0}% ({1} left)", status, timeLeft) : string.Empty;
            EnginePlan = m_controller.Plan;
        }
    }
}
