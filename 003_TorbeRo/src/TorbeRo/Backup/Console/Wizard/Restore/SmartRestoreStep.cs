using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// Retrieval from Glacier: limit the peak retrieval rate (GB per hour) or skip the files kept there.
    /// </summary>
    public class SmartRestoreStep : Base.WizardStep
    {
        private readonly RadioButton rbNoLimit = new RadioButton { Name = "rbNoLimit", Text = "Retrieve without a limit", Left = 12, Top = 10, Width = 400, Checked = true };
        private readonly RadioButton rbLimit = new RadioButton { Name = "rbLimit", Text = "Limit the peak retrieval rate (GB/hour):", Left = 12, Top = 36, Width = 280 };
        private readonly NumericUpDown nudRate = new NumericUpDown { Name = "nudRate", Left = 300, Top = 36, Width = 80, Maximum = 100000 };
        private readonly RadioButton rbSkipGlacier = new RadioButton { Name = "rbSkipGlacier", Text = "Skip the files stored in Glacier", Left = 12, Top = 62, Width = 400 };

        private bool m_skipVisible = true;

        public SmartRestoreStep()
        {
            Title = "Retrieval options";
            Description = "Specify how files are retrieved from Glacier.";
            Controls.AddRange(new Control[] { rbNoLimit, rbLimit, nudRate, rbSkipGlacier });
        }

        public bool LimitRestore
        {
            get { return rbLimit.Checked; }
            // False moves to "no limit" only if this button was chosen; any other choice is kept.
            set { if (value) rbLimit.Checked = true; else if (rbLimit.Checked) rbNoLimit.Checked = true; }
        }

        public int PeakRetrievalRate
        {
            get { return (int)nudRate.Value; }
            // NumericUpDown throws outside its range, so the value is clamped to 0..Maximum. For
            // example, 250000 becomes 100000 and -5 becomes 0.
            set { nudRate.Value = System.Math.Max(0, System.Math.Min(value, (int)nudRate.Maximum)); }
        }

        public bool SkipGlacierFiles
        {
            // A hidden skip button reads as false, even if it was chosen.
            get { return m_skipVisible && rbSkipGlacier.Checked; }
            set { if (value) rbSkipGlacier.Checked = true; else if (rbSkipGlacier.Checked) rbNoLimit.Checked = true; }
        }

        public bool SkipGlacierFilesRadiobuttonVisisble
        {
            set { rbSkipGlacier.Visible = m_skipVisible = value; }
        }

        public override string SummaryText
        {
            // A limit is reported first; skip and no limit are mutually exclusive with it.
            get { return "Retrieval: " + (LimitRestore ? "limited to " + PeakRetrievalRate + " GB/hour" : SkipGlacierFiles ? "Glacier files skipped" : "no limit"); }
        }
    }
}
