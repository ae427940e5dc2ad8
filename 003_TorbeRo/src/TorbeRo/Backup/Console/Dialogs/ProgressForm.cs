using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// Runs DoWork on a worker with Argument while showing progress; Cancel asks the worker to stop.
    /// ShowModal returns OK when the work ended (Error holds its exception), Cancel when cancelled.
    /// </summary>
    public class ProgressForm : Form
    {
        private readonly BackgroundWorker m_worker = new BackgroundWorker { WorkerSupportsCancellation = true, WorkerReportsProgress = true };
        private readonly ProgressBar m_bar = new ProgressBar { Left = 12, Top = 36, Width = 360 };
        private readonly Label m_text = new Label { Left = 12, Top = 12, Width = 360 };

        public object Argument { get; set; }
        public DoWorkEventHandler DoWork { get; set; }
        public Exception Error { get; private set; }

        public ProgressForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(384, 100);
            Button cancel = new Button { Text = "Cancel", Left = 297, Top = 66 };
            cancel.Click += (s, e) => m_worker.CancelAsync();
            Controls.AddRange(new Control[] { m_text, m_bar, cancel });
            m_worker.DoWork += (s, e) => DoWork(s, e);
            m_worker.ProgressChanged += (s, e) => ChangeProgress(e.ProgressPercentage, e.UserState as string);
            m_worker.RunWorkerCompleted += (s, e) =>
            {
                Error = e.Error;
                DialogResult = e.Cancelled || m_worker.CancellationPending ? DialogResult.Cancel : DialogResult.OK;
            };
            Shown += (s, e) => m_worker.RunWorkerAsync(Argument);
        }

        public void ChangeProgress(int percent, string text)
        {
            m_bar.Value = Math.Max(0, Math.Min(100, percent));
            if (text != null)
            {
                m_text.Text = text;
            }
        }

        public DialogResult ShowModal(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        // The VMware host page's names: the bar's style, progress, the modal run and whether it was cancelled.
        public bool ForceCancel { get; set; }
        public bool Cancelled { get { return DialogResult == DialogResult.Cancel; } }
        public void SetProgressStyle(ProgressBarStyle style) { m_bar.Style = style; }
        public void SetProgress(int percent, string text) { ChangeProgress(percent, text); }
        public DialogResult ShowModalEx(IWin32Window owner) { return ShowModal(owner); }
    }
}
