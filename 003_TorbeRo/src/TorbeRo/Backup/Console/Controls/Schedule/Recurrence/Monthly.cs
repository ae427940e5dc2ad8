using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;

namespace TorbeRo.Backup.Console.Controls.Schedule.Recurrence
{
	/// <summary>
    /// Control allows to configure monthly recurrence settings.
    /// </summary>
    public partial class Monthly : UserControl
    {
        /// <summary>
        /// Occurs on every setting change
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Gets or sets day of the week
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public DayOfWeek Day
        {
            get
            {
                // Valid only after Initialize has bound the list; when nothing is selected, such
                // as at design time, SelectedItem is null and the cast throws.
                return ((DayOfWeekItem)cmbWeekDay.SelectedItem).DayOfWeek;
            }
            set
            {
                // Items are matched by value, not by reference, so a new probe item finds the
                // bound entry. This needs the bound list from Initialize.
                cmbWeekDay.SelectedItem = ((List<DayOfWeekItem>)cmbWeekDay.DataSource).Find(new DayOfWeekItem(value).MatchesDayOfWeek);
            }
        }

        /// <summary>
        /// Gets or sets week number
        /// </summary>
        [Localizable(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TorbeRo.Base.Schedule.WeekNumber Week
        {
            get
            {
                return ((WeekNumberItem)cmbOccurence.SelectedItem).WeekNumber;
            }
            set
            {
                // Items are matched by enum value through a new probe item. The cast needs the
                // List<WeekNumberItem> bound in Initialize.
                cmbOccurence.SelectedItem = ((List<WeekNumberItem>)cmbOccurence.DataSource).Find(new WeekNumberItem(value).MatchesWeekNumber);
            }
        }

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="Monthly"/> class.
        /// </summary>
        public Monthly()
        {
            InitializeComponent();

            // LicenseManager is checked because DesignMode is not yet set inside a constructor.
            // The designer must not fill the lists or format localized names.
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            Initialize();
        }

        #endregion

        private void Initialize()
        {
            // Removes any items the designer added. This must happen before DataSource is set,
            // because Items cannot be changed while the box is bound.
            cmbOccurence.Items.Clear();
            // The list order here is the order shown in the drop-down.
            List<WeekNumberItem> weekNumbers = new List<WeekNumberItem>();
            weekNumbers.Add(new WeekNumberItem(TorbeRo.Base.Schedule.WeekNumber.First));
            weekNumbers.Add(new WeekNumberItem(TorbeRo.Base.Schedule.WeekNumber.Second));
            weekNumbers.Add(new WeekNumberItem(TorbeRo.Base.Schedule.WeekNumber.Third));
            weekNumbers.Add(new WeekNumberItem(TorbeRo.Base.Schedule.WeekNumber.Fourth));
            weekNumbers.Add(new WeekNumberItem(TorbeRo.Base.Schedule.WeekNumber.Last));
            weekNumbers.Add(new WeekNumberItem(TorbeRo.Base.Schedule.WeekNumber.ForthLast));
            // Binding raises SelectedIndexChanged and so Changed. Nothing can subscribe before the
            // constructor returns, so this cannot reach a listener.
            cmbOccurence.DataSource = weekNumbers;
            cmbOccurence.DisplayMember = "Name";
            // Defaults to First, so Week always has a value once the control is built.
            cmbOccurence.SelectedItem = ((List<WeekNumberItem>)cmbOccurence.DataSource).Find(new WeekNumberItem(TorbeRo.Base.Schedule.WeekNumber.First).MatchesWeekNumber);

            cmbWeekDay.Items.Clear();
            // The list starts on Monday, not on Sunday as in the DayOfWeek enum.
            List<DayOfWeekItem> daysOfWeek = new List<DayOfWeekItem>();
            daysOfWeek.Add(new DayOfWeekItem(DayOfWeek.Monday));
            daysOfWeek.Add(new DayOfWeekItem(DayOfWeek.Tuesday));
            daysOfWeek.Add(new DayOfWeekItem(DayOfWeek.Wednesday));
            daysOfWeek.Add(new DayOfWeekItem(DayOfWeek.Thursday));
            daysOfWeek.Add(new DayOfWeekItem(DayOfWeek.Friday));
            daysOfWeek.Add(new DayOfWeekItem(DayOfWeek.Saturday));
            daysOfWeek.Add(new DayOfWeekItem(DayOfWeek.Sunday));
            cmbWeekDay.DataSource = daysOfWeek;
            cmbWeekDay.DisplayMember = "Name";
            // Defaults to Monday, so Day always has a value once the control is built.
            cmbWeekDay.SelectedItem = ((List<DayOfWeekItem>)cmbWeekDay.DataSource).Find(new DayOfWeekItem(DayOfWeek.Monday).MatchesDayOfWeek);
        }

        /// <summary>
        /// Handles SelectedIndexChanged from both combo boxes. The sender is dropped, so listeners
        /// read Day and Week from this control.
        /// </summary>
        void OnChanged(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }


        /// <summary>
        /// Week number.
        /// </summary>
        public class WeekNumberItem
        {
            /// <summary>
            /// Week number
            /// </summary>
            public TorbeRo.Base.Schedule.WeekNumber WeekNumber;

            /// <summary>
            /// Gets or sets week number name.
            /// </summary>
            public string Name { get; set; }

            #region Construction

            /// <summary>
            /// Initializes a new instance of the <see cref="WeekNumberItem"/> class.
            /// </summary>
            /// <param name="weekNumber">Week number.</param>
            public WeekNumberItem(TorbeRo.Base.Schedule.WeekNumber weekNumber)
            {
                // The name is formatted once, so the display text keeps the language in effect
                // when the item was created.
                Name = DisplayFormatter.GetWeekNumberName(weekNumber);
                this.WeekNumber = weekNumber;
            }

            #endregion

            /// <summary>
            /// Determines whether the specified item holds the same week number as this instance.
            /// </summary>
            /// <param name="weekday">Week number to compare with this instance.</param>
            /// <returns>If values are equal then return <c>true</c>.</returns>
            public bool MatchesWeekNumber(WeekNumberItem weekday)
            {
                return this.WeekNumber == weekday.WeekNumber;
            }
        }

        /// <summary>
        /// Day of week.
        /// </summary>
        public class DayOfWeekItem
        {
            /// <summary>
            /// Day of week.
            /// </summary>
            public DayOfWeek DayOfWeek;

            /// <summary>
            /// Gets or sets name of week day.
            /// </summary>
            public string Name { get; set; }


            #region Construction

            /// <summary>
            /// Initializes a new instance of the <see cref="DayOfWeekItem"/> class.
            /// </summary>
            /// <param name="dayOfWeek">Day of week.</param>
            public DayOfWeekItem(DayOfWeek dayOfWeek)
            {
                Name = DisplayFormatter.GetDayOfWeekName(dayOfWeek);
                DayOfWeek = dayOfWeek;
            }

            #endregion

            /// <summary>
            /// Determines whether the specified item holds the same day of week as this instance.
            /// </summary>
            /// <param name="weekday">Day of week to compare with this instance.</param>
            /// <returns>If values are equal then return <c>true</c>.</returns>
            public bool MatchesDayOfWeek(DayOfWeekItem weekday)
            {
                return this.DayOfWeek == weekday.DayOfWeek;
            }
        }
    }
}
