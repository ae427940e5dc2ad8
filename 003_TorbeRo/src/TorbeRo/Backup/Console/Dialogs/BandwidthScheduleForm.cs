/*
 * Edits a BandwidthSchedule, which holds a daily time window, a set of weekdays, and optional
 * cloud and local speed limits. The Schedule property converts between that object and the
 * controls, and the constructor fills the controls from BandwidthSchedule.CreateDefault().
 * btnOK_Click checks the input and sets DialogResult to OK only when every check passes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Base.Schedule;


namespace TorbeRo.Backup.Console.Dialogs
{
    [Obfuscation]
    public partial class BandwidthScheduleForm : BaseDialog
    {
		#region Ctor
		//*********************************************************************
		//
		// Constructor: Regular
		// 
		// Description: Constructor
		//
		//
		//*********************************************************************
        public BandwidthScheduleForm()
        {
            InitializeComponent();
            // OK closes from btnOK_Click: Mono applies a button's DialogResult before its Click handlers.
            btnOK.DialogResult = DialogResult.None;

            // The controls show the default schedule until the caller assigns Schedule.
            Schedule = BandwidthSchedule.CreateDefault();
        }
		#endregion Ctor

		#region Properties
		//*********************************************************************
		//
		// Property:	Schedule
		// 
		// Description:	Get/Set schedule property
		//
		//*********************************************************************
        public BandwidthSchedule Schedule
        {
            get
            {
                // Each get builds a new object from the current control values; changing the
                // returned object does not change the dialog.
                BandwidthSchedule result = new BandwidthSchedule();
                
                result.DayStartTime = timeDailyFrom.Value;
       			result.DayFinishTime = timeDailyTill.Value;
                result.WeekDays = ucWeekly.Day;

                // The enabled flag is the inverse of Unlimited. MaxSpeed is copied even when the
                // limit is off, so the typed value is kept.
                result.Bandwidth.BandwidthLimit = bandwidthCloud.MaxSpeed;
                result.Bandwidth.BandwidthLimitEnabled = !bandwidthCloud.Unlimited;

                result.Bandwidth.BandwidthLocalLimit = bandwidthLocal.MaxSpeed;
                result.Bandwidth.BandwidthLocalLimitEnabled = !bandwidthLocal.Unlimited;


                return result;
            }
            set
            {
                timeDailyFrom.Value =  value.DayStartTime;
                timeDailyTill.Value = value.DayFinishTime;
                ucWeekly.Day = value.WeekDays;

                bandwidthLocal.MaxSpeed = value.Bandwidth.BandwidthLocalLimit;
                bandwidthLocal.Unlimited = !value.Bandwidth.BandwidthLocalLimitEnabled;

                bandwidthCloud.MaxSpeed = value.Bandwidth.BandwidthLimit;
                bandwidthCloud.Unlimited = !value.Bandwidth.BandwidthLimitEnabled;
            }

        }
		#endregion Properties

		#region Event handlers
		#region OK button click event handler
		//*********************************************************************
		//
		// Event Handler: BtnOk_Click
		// 
		// Description: OK button click event handler
		//
		// Parameters:  
		//	sender - Sender
		//	e      - Event Args
		//
		//*********************************************************************
        private void btnOK_Click(object sender, EventArgs e)
        {
            // At least one weekday must be selected.
            if (ucWeekly.Day.Count == 0)
            {
                MessageBox.Show(this, Resources.strWarningOneWeekDayShouldBeSelected, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Setting None keeps the modal dialog open so the user can correct the input.
                DialogResult = DialogResult.None;
                return;
            }

            // Leaving both limits unlimited is rejected, because the schedule must restrict at
            // least one of them.
            if(bandwidthCloud.Unlimited &&  bandwidthLocal.Unlimited)
            {
                MessageBox.Show(this, Resources.strWarningYouHaveToRestrictCloudOrLocalBandwidth, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return;
            }


            DateTime time = timeDailyFrom.Value;
			// Only the time of day is compared. An equal start and finish such as 08:00–08:00 is
			// rejected, while a finish earlier than the start, such as 22:00–06:00, passes.
			if (time.TimeOfDay == timeDailyTill.Value.TimeOfDay)
			{
                MessageBox.Show(this, Resources.strWarningDailyIntervalIncorrect, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				DialogResult = DialogResult.None;
				timeDailyFrom.Select();
				return;
			}
            // Setting OK closes the modal dialog, and the caller can then read Schedule.
            DialogResult = DialogResult.OK;
        }
		#endregion OK button click event handler
		#endregion Event handlers
    }
}
