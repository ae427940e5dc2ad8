using System;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// Which versions are restored: the latest, those at a point in time, or versions picked by hand; and whether
    /// files kept in Glacier are restored too.
    /// </summary>
    public class RestoreTypeStep : Base.WizardStep
    {
        private readonly RadioButton rbLatest = new RadioButton { Name = "rbLatest", Text = "Latest version", Left = 12, Top = 10, Width = 400, Checked = true };
        private readonly RadioButton rbPointInTime = new RadioButton { Name = "rbPointInTime", Text = "Point in time:", Left = 12, Top = 36, Width = 130 };
        private readonly DateTimePicker dtpPointInTime = new DateTimePicker { Name = "dtpPointInTime", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Left = 150, Top = 36, Width = 180 };
        private readonly RadioButton rbManual = new RadioButton { Name = "rbManual", Text = "Select versions manually", Left = 12, Top = 62, Width = 400 };
        private readonly CheckBox chkGlacier = new CheckBox { Name = "chkGlacier", Text = "Restore files stored in Glacier", Left = 12, Top = 96, Width = 400, Visible = false };

        private bool m_allowManual = true, m_glacierVisible;

        public event EventHandler TypeChanged;

        public RestoreTypeStep()
        {
            Title = "Restore type";
            Description = "Specify which versions to restore.";
            Controls.AddRange(new Control[] { rbLatest, rbPointInTime, dtpPointInTime, rbManual, chkGlacier });
            foreach (RadioButton rb in new[] { rbLatest, rbPointInTime, rbManual })
                rb.CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) { dtpPointInTime.Enabled = rbPointInTime.Checked; TypeChanged?.Invoke(this, EventArgs.Empty); } };
            chkGlacier.CheckedChanged += (s, e) => TypeChanged?.Invoke(this, EventArgs.Empty);
        }

        public RestoreType Type
        {
            // Manual counts only while it is allowed; otherwise the result is Default.
            get { return rbPointInTime.Checked ? RestoreType.ToPointInTime : rbManual.Checked && m_allowManual ? RestoreType.PerFilesInFolder : RestoreType.Default; }
            // Any other value selects the latest version.
            set { (value == RestoreType.ToPointInTime ? rbPointInTime : value == RestoreType.PerFilesInFolder ? rbManual : rbLatest).Checked = true; }
        }

        public DateTime PointInTime
        {
            // MinValue unless point in time is chosen.
            get { return rbPointInTime.Checked ? dtpPointInTime.Value : DateTime.MinValue; }
            // Values outside the picker's range would throw, so they are ignored and the picker
            // keeps its date.
            set { if (value > DateTimePicker.MinimumDateTime && value < DateTimePicker.MaximumDateTime) dtpPointInTime.Value = value; }
        }

        public bool AllowManuallyRestore
        {
            set
            {
                // Switch to Latest before hiding, so a hidden button is not left selected.
                if (!value && rbManual.Checked)
                    rbLatest.Checked = true;
                rbManual.Visible = m_allowManual = value;
            }
        }

        public bool GlacierCheckboxVisible
        {
            set { chkGlacier.Visible = m_glacierVisible = value; }
        }

        public bool RestoreGlacierFiles
        {
            // A tick made while the box was hidden reads as false.
            get { return m_glacierVisible && chkGlacier.Checked; }
            set { chkGlacier.Checked = value; }
        }

        public override string SummaryText
        {
            get
            {
                switch (Type)
                {
                    case RestoreType.ToPointInTime: return "Restore type: point in time " + dtpPointInTime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    case RestoreType.PerFilesInFolder: return "Restore type: selected versions";
                    default: return "Restore type: latest version";
                }
            }
        }
    }
}
