/*
 * Shows an error message in a link label. For internal licenses only, it appends a report line
 * that acts as the link. Setting Message trims the text and sets the link area to cover just that
 * appended line, or to nothing otherwise. A click raises SendDiagnosticLog to its subscribers, and
 * the license is checked again at click time.
 */
using System;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Controls
{
    /// <summary>
    /// Represents a user control used to display unexpected exception and allow to send error report
    /// </summary>
    public partial class PlanErrorUnexpectedControl : UserControl
    {
        /// <summary>
        /// Create instance of PlanErrorUnexpectedControl class
        /// </summary>
        public PlanErrorUnexpectedControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets error message to display
        /// </summary>
        public string Message
        {
            set
            {
                // Trim is called directly on the value, so setting Message to null throws a
                // NullReferenceException.
                value = value.Trim();
                int length = value.Length;
                this.lnkSendDiagnosticLog.Text = value;
                if (FeatureFlags.IsInternalLicense())
                {
                    this.lnkSendDiagnosticLog.Text += Environment.NewLine +
                        Properties.Resources.strReportAnIssue;
                    // Worked example: for "Disk full" (9 characters) on Windows the newline is 2
                    // characters, so the link starts at 11 and spans only the report text.
                    this.lnkSendDiagnosticLog.LinkArea = new LinkArea(length + Environment.NewLine.Length, Properties.Resources.strReportAnIssue.Length);
                }
                else
                {
                    this.lnkSendDiagnosticLog.LinkArea = new LinkArea(0, 0);
                }
            }
        }

        private void LinkSendErrorReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!FeatureFlags.IsInternalLicense())
                return;
            if (this.SendDiagnosticLog == null)
                return;
            this.SendDiagnosticLog(this, EventArgs.Empty);
        }

        #region Events

        private EventHandler SendDiagnosticLog;

        public void AddSendDiagnosticLog(EventHandler a_handler)
        {
            this.SendDiagnosticLog += a_handler;
        }

        public void RemoveSendDiagnosticLog(EventHandler a_handler)
        {
            this.SendDiagnosticLog -= a_handler;
        }

        #endregion
    }
}
