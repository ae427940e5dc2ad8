using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    /// <summary>
    /// Which files of the sources are backed up: file masks, folders to skip, age and size limits.
    /// </summary>
    public class FilesForBackup : WizardStep
    {
        private readonly RadioButton rbAll = new RadioButton { Name = "rbAll", Text = "All files", Checked = true };
        private readonly RadioButton rbInclude = new RadioButton { Name = "rbInclude", Text = "Only files matching" };
        private readonly RadioButton rbExclude = new RadioButton { Name = "rbExclude", Text = "All files except" };
        private readonly TextBox txtMasks = new TextBox { Name = "txtMasks" };
        private readonly CheckBox chkSkipHidden = new CheckBox { Name = "chkSkipHidden", Text = "Do not back up system and hidden files" };
        private readonly TextBox txtSkipFolders = new TextBox { Name = "txtSkipFolders" };
        private readonly CheckBox chkEmptyFolders = new CheckBox { Name = "chkEmptyFolders", Text = "Back up empty folders" };
        private readonly CheckBox chkAfter = new CheckBox { Name = "chkAfter", Text = "Only files modified after" };
        private readonly DateTimePicker dtpAfter = new DateTimePicker { Name = "dtpAfter" };
        private readonly CheckBox chkDays = new CheckBox { Name = "chkDays", Text = "Only files modified in the last days:" };
        private readonly NumericUpDown udDays = new NumericUpDown { Name = "udDays", Minimum = 1, Maximum = 36500 };
        private readonly CheckBox chkMaxSize = new CheckBox { Name = "chkMaxSize", Text = "Skip files larger than (MB):" };
        private readonly NumericUpDown udMaxSize = new NumericUpDown { Name = "udMaxSize", Minimum = 1, Maximum = 10000000 };
        private BaseConnection connection;

        public FilesForBackup()
        {
            Title = "Advanced filter";
            Description = "Choose which files of the sources are backed up.";
            Place(rbAll, 12, 8, 120); Place(rbInclude, 140, 8, 140); Place(rbExclude, 290, 8, 140);
            Place(txtMasks, 30, 34, 420);
            Place(chkSkipHidden, 12, 62, 400);
            Controls.Add(new Label { Text = "Skip folders (;):", Left = 12, Top = 92, Width = 110 });
            Place(txtSkipFolders, 130, 90, 320);
            Place(chkEmptyFolders, 12, 118, 300);
            Place(chkAfter, 12, 146, 200); Place(dtpAfter, 220, 146, 200);
            Place(chkDays, 12, 174, 260); Place(udDays, 280, 174, 80);
            Place(chkMaxSize, 12, 202, 260); Place(udMaxSize, 280, 202, 80);
            UpdateControls();
        }

        private void Place(Control control, int x, int y, int width)
        {
            control.SetBounds(x, y, width, 22);
            Controls.Add(control);
            // Enabled states are refreshed before the change is signalled, so validity and summary
            // see the current layout.
            EventHandler changed = (s, e) => { UpdateControls(); OnChanged(); };
            if (control is CheckBox) ((CheckBox)control).CheckedChanged += changed;
            else if (control is RadioButton) ((RadioButton)control).CheckedChanged += changed;
            else control.TextChanged += changed;
        }

        private void UpdateControls()
        {
            // With all files chosen, the mask text is kept but ignored by Filter and IsValid.
            txtMasks.Enabled = !rbAll.Checked;
            dtpAfter.Enabled = chkAfter.Checked;
            udDays.Enabled = chkDays.Checked;
            udMaxSize.Enabled = chkMaxSize.Checked;
        }

        private static List<string> Split(string text)
        {
            var list = new List<string>();
            // Masks may be separated by semicolons or commas, and blank parts are dropped. For
            // example, "*.doc; ,*.txt" gives "*.doc" and "*.txt".
            foreach (string part in text.Split(';', ','))
                if (part.Trim().Length > 0)
                    list.Add(part.Trim());
            return list;
        }

        public bool ShowDontBackupSystemAndHidden
        {
            // This only hides the box. A box left ticked still sets IncludeSystemAndHidden to
            // false.
            set { chkSkipHidden.Visible = value; }
        }

        public FilesFilter Filter
        {
            get
            {
                return new FilesFilter
                {
                    FilterType = rbInclude.Checked ? FilterTypes.Include : rbExclude.Checked ? FilterTypes.Exclude : FilterTypes.ALL,
                    Filters = rbAll.Checked ? new List<string>() : Split(txtMasks.Text),
                    IncludeSystemAndHidden = !chkSkipHidden.Checked
                };
            }
            set
            {
                if (value == null)
                    return;
                // Each button is set in turn. The one matching FilterType ends up checked, because
                // clearing the others does not uncheck it.
                rbInclude.Checked = value.FilterType == FilterTypes.Include;
                rbExclude.Checked = value.FilterType == FilterTypes.Exclude;
                rbAll.Checked = value.FilterType == FilterTypes.ALL;
                txtMasks.Text = string.Join(";", value.Filters);
                chkSkipHidden.Checked = !value.IncludeSystemAndHidden;
            }
        }

        public List<string> SkipFolders
        {
            get { return Split(txtSkipFolders.Text); }
            set { txtSkipFolders.Text = value == null ? string.Empty : string.Join(";", value); }
        }

        public bool BackupEmptyFolders
        {
            get { return chkEmptyFolders.Checked; }
            set { chkEmptyFolders.Checked = value; }
        }

        /// <summary>
        /// DateTime.MinValue for no limit.
        /// </summary>
        public DateTime BackupOnlyAfterUTC
        {
            // Only the date is used: local midnight converted to UTC. At UTC+2, midnight becomes
            // 22:00 UTC on the previous day.
            get { return chkAfter.Checked ? dtpAfter.Value.Date.ToUniversalTime() : DateTime.MinValue; }
            set
            {
                // A value at or below the picker's minimum, such as DateTime.MinValue, means no
                // limit and leaves the picker untouched.
                chkAfter.Checked = value > DateTimePicker.MinimumDateTime;
                if (chkAfter.Checked)
                    dtpAfter.Value = value.ToLocalTime();
            }
        }

        /// <summary>
        /// 0 for no limit.
        /// </summary>
        public int BackupAfterDays
        {
            get { return chkDays.Checked ? (int)udDays.Value : 0; }
            // Only a positive count ticks the box. Zero or a negative count turns the limit off.
            set { chkDays.Checked = value > 0; if (value > 0) udDays.Value = value; }
        }

        /// <summary>
        /// Bytes; 0 for no limit.
        /// </summary>
        public long MaxFileSize
        {
            // Megabytes to bytes: 5 gives 5,242,880. The value is made a long before multiplying,
            // so the largest setting of 10,000,000 MB still fits.
            get { return chkMaxSize.Checked ? (long)udMaxSize.Value * 1024 * 1024 : 0; }
            // Bytes are rounded down to whole megabytes, with at least 1. For example, 500,000
            // gives 1 and 3,670,016 gives 3, so reading the value back may differ from what was
            // set.
            set { chkMaxSize.Checked = value > 0; if (value > 0) udMaxSize.Value = Math.Max(1, value / (1024 * 1024)); }
        }

        public void SetConnection(BaseConnection value)
        {
            connection = value;
        }

        public void SetStorage(BaseConnection value)
        {
            // The same as SetConnection.
            SetConnection(value);
        }

        /// <summary>
        /// A mask list is needed when files are filtered by masks.
        /// </summary>
        public override bool IsValid
        {
            // A mask text made only of separators or spaces counts as empty.
            get { return rbAll.Checked || Split(txtMasks.Text).Count > 0; }
        }

        public override string SummaryText
        {
            get
            {
                var text = new StringBuilder("Filter: ");
                text.Append(rbAll.Checked ? "all files" : (rbInclude.Checked ? "only " : "all except ") + string.Join(", ", Split(txtMasks.Text)));
                if (SkipFolders.Count > 0)
                    text.Append(Environment.NewLine + "Skip folders: " + string.Join(", ", SkipFolders));
                return text.ToString();
            }
        }
    }
}
