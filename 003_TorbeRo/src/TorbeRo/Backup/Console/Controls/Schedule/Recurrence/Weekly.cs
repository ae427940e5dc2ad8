using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;

namespace TorbeRo.Backup.Console.Controls.Schedule.Recurrence
{
	/// <summary>
	/// Control allows to configure weekly recurrence settings.
	/// </summary>
	public partial class Weekly : UserControl
	{
	    private List<DayOfWeek> dayOfWeek = new List<DayOfWeek>();

		/// <summary>
		/// Occurs on every setting change
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Gets or sets days of week.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(false)]
		public List<DayOfWeek> Day
		{
			get
			{
			    // The getter returns the field itself, cleared and refilled on every read. A list
			    // returned earlier changes on the next read, and a list passed to the setter is
			    // overwritten.
			    this.dayOfWeek.Clear();
				
					if (this.cbMonday.Checked)
					{
                        this.dayOfWeek.Add(DayOfWeek.Monday);
					}
					if (this.cbTue.Checked)
					{
                        this.dayOfWeek.Add(DayOfWeek.Tuesday);
					}
					if (this.cbWe.Checked)
					{
                        this.dayOfWeek.Add(DayOfWeek.Wednesday);
					}
					if (this.cbThurs.Checked)
					{
                        this.dayOfWeek.Add(DayOfWeek.Thursday);
					}
					if (this.cbFr.Checked)
					{
                        this.dayOfWeek.Add(DayOfWeek.Friday);
					}
					if (this.cbSa.Checked)
					{
                        this.dayOfWeek.Add(DayOfWeek.Saturday);
					}
					if (this.cbSu.Checked)
					{
                        this.dayOfWeek.Add(DayOfWeek.Sunday);
				    }

				return this.dayOfWeek;
			}
			set
			{
				// Null is ignored and every checkbox keeps its state.
				if (value != null)
				{
				    this.dayOfWeek = value;
					// Each checkbox whose state changes raises Changed, so one assignment can
					// raise up to seven events.
					this.cbMonday.Checked = value.Contains(DayOfWeek.Monday);
					this.cbTue.Checked = value.Contains(DayOfWeek.Tuesday);
					this.cbWe.Checked = value.Contains(DayOfWeek.Wednesday);
					this.cbThurs.Checked = value.Contains(DayOfWeek.Thursday);
					this.cbFr.Checked = value.Contains(DayOfWeek.Friday);
					this.cbSa.Checked = value.Contains(DayOfWeek.Saturday);
					this.cbSu.Checked = value.Contains(DayOfWeek.Sunday);
				}
			}
		}

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="Weekly"/> class.
		/// </summary>
		public Weekly()
		{
			InitializeComponent();
		    dayOfWeek.Add(DayOfWeek.Sunday);
		}
		#endregion

		/// <summary>
		/// Handles CheckedChanged from all seven checkboxes. Listeners read Day to get the full
		/// selection.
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

	}
}
