using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Progress of a synchronisation: its text, percent, and the subscriber's request to stop.
    /// </summary>
    public class ProgressArgs : EventArgs
    {
        private readonly string text;
        private readonly int percent;

        public ProgressArgs(string text, int percent)
        {
            this.text = text;
            this.percent = percent;
        }

        public bool Cancel { get; private set; }

        public string GetText() { return text; }

        public int GetPercent() { return percent; }

        public void SetCancel(bool cancel) { Cancel = cancel; }
    }
}
