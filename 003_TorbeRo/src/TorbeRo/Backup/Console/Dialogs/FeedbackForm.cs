using System.Windows.Forms;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// Sends feedback, or with IsError an error report, to the vendor's support service.
    /// </summary>
    public class FeedbackForm : Form
    {
        private readonly TextBox m_email = new TextBox { Left = 12, Top = 28, Width = 400, Name = "txtEmail" };
        private readonly TextBox m_text = new TextBox { Left = 12, Top = 72, Width = 400, Height = 150, Multiline = true, Name = "txtMessage" };

        public FeedbackForm()
        {
            Text = "Feedback";
            ClientSize = new System.Drawing.Size(424, 270);
            Button send = new Button { Text = "Send", Left = 256, Top = 234, Name = "btnSend" };
            Button cancel = new Button { Text = "Cancel", Left = 337, Top = 234, DialogResult = DialogResult.Cancel };
            // Send carries no DialogResult, so the form closes only after SupportService.Send
            // returns. If Send throws, the form stays open.
            send.Click += (s, e) =>
            {
                // IsError must be set before Send is clicked; it chooses "error" over "feedback"
                // as the report kind.
                SupportService.Send(IsError ? "error" : "feedback", m_email.Text, m_text.Text);
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { new Label { Text = "E-mail:", Left = 12, Top = 8, AutoSize = true }, m_email,
                new Label { Text = "Message:", Left = 12, Top = 52, AutoSize = true }, m_text, send, cancel });
            CancelButton = cancel;
        }

        public bool IsError { get; set; }
    }
}
