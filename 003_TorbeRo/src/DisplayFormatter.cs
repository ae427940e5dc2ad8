/*
 * Turns engine, schedule and option values into display text from the console's resource table.
 * Enum values map to localized names, durations become short or long phrases, nullable flags and
 * sizes fall back to a not-available text, and byte counts go to the engine's size formatter.
 * Every method is static and the class has no fields, so calls need no setup and share no state.
 * Some enum mappings return an empty string for values they do not list, while others fall back to
 * a default name.
 */
using System;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Utils.Report;
using TorbeRo.Base.Encryption;
using TorbeRo.Base.Schedule;
using TorbeRo.Backup.Console.Controls.Pages;
using TorbeRo.Base;
using TorbeRo.Backup.Engine.Driver;
using TorbeRo.Client.Options;
using System.Diagnostics;
using TorbeRo.Backup.Engine.Plan;

public class DisplayFormatter
{
    /// <summary>
    /// TripleDES and any unlisted value share the last branch, so unknown algorithms read as Triple
    /// DES.
    /// </summary>
    public static string GetEncryptionName(EncryptionAlgorithm ea)
    {
        switch (ea)
        {
            case EncryptionAlgorithm.RC2:
                return Resources.strRC2;
            case EncryptionAlgorithm.DES:
                return Resources.strDES;
            case EncryptionAlgorithm.AES:
                return Resources.strAES;
            case EncryptionAlgorithm.TripleDES:
            default:
                return Resources.strTripleDES;
        }
    }

    /// <summary>
    /// Unlisted levels get the same text as LoggingLevel.Low.
    /// </summary>
    public static string GetLoggingLevelName(LoggingLevel ll)
    {
        switch (ll)
        {
            case LoggingLevel.Debug:
                return Resources.strDebugLevel;
            case LoggingLevel.Low:
                return Resources.strLowLevel;
            case LoggingLevel.High:
                return Resources.strHighLevel;
            case LoggingLevel.None:
                return Resources.strNoLog;
            default:
                return Resources.strLowLevel;
        }
    }
    /// <summary>
    /// Idle is shown with the low-priority text; Normal and any unlisted class get the normal text.
    /// </summary>
    public static string GetPriorityName(ProcessPriorityClass ppc)
    {
        switch (ppc)
        {
            case ProcessPriorityClass.AboveNormal:
                return Resources.strProcessPriorityAboveNormal;
            case ProcessPriorityClass.BelowNormal:
                return Resources.strProcessPriorityBelowNormal;
            case ProcessPriorityClass.High:
                return Resources.strProcessPriorityHigh;
            case ProcessPriorityClass.Idle:
                return Resources.strProcessPriorityLow;
            case ProcessPriorityClass.RealTime:
                return Resources.strProcessPriorityRealtime;
            default:
                return Resources.strProcessPriorityNormal;
        }
    }

    /// <summary>
    /// Shows only the largest unit that applies, counting a month as 31 days and a year as 365. For
    /// example, 400 days gives 1 year, 45 days gives 1 month and 20 days gives 2 weeks.
    /// </summary>
    public static string FormatDurationShort(TimeSpan ts)
    {
        // These two extremes are shown as an empty string rather than as a huge count.
        if (ts == TimeSpan.MaxValue || ts == TimeSpan.MinValue)
            return String.Empty;

        // The test is Days > 364, so 364 days fall to the months branch and show 364 / 31 = 11
        // months.
        if (ts.Days > 364)
        {
            int years = ts.Days / 365;
            return years.ToString() + " " + (years > 1 ? Resources.strYears : Resources.strYear);

        }
        if (ts.Days > 30)
        {
            int months = ts.Days / 31;
            return months.ToString() + " " + (months > 1 ? Resources.strMonths : Resources.strMonth);
        }

        if (ts.Days > 6)
        {
            int weeks = ts.Days / 7;
            return weeks.ToString() + " " + (weeks > 1 ? Resources.strWeeks : Resources.strWeek);
        }

        if (ts.Days > 0)
        {
            string result = ts.Days.ToString() + " " + (ts.Days > 1 ? Resources.strDays : Resources.strDay);
            // Minutes of 30 or more round the hour up and seconds are ignored, so 1 day 23 h 45 m
            // shows as 1 day 24 hours.
            int hours = ts.Hours + (ts.Minutes > 29 ? 1 : 0);
            if (hours > 0)
            {
                result += " " + hours.ToString() + " " + (hours > 1 ? Resources.strHours : Resources.strHour);
            }
            return result;
        }

        // Rebuilding the span from its hour, minute and second parts drops milliseconds, so
        // ToString gives a value such as 03:07:09.
        return new TimeSpan(ts.Hours, ts.Minutes, ts.Seconds).ToString();
    }

    /// <summary>
    /// Lists every non-zero unit from years down to seconds, without weeks. Whole years and months
    /// are subtracted as they are counted: 400 days 2 h gives 1 year, leaving 35 days, then 1
    /// month, leaving 4 days, for 1 year 1 month 4 days 2 hours.
    /// </summary>
    public static string FormatDurationLong(TimeSpan ts)
    {
        if (ts == TimeSpan.MaxValue || ts == TimeSpan.MinValue)
            return String.Empty;

        string result = String.Empty;

        if (ts.Days > 364)
        {
            int years = ts.Days / 365;
            result = years.ToString() + " " + (years > 1 ? Resources.strYears : Resources.strYear) + " ";
            // Adding a negative span takes the counted years off, so the branches below see only
            // the remainder.
            ts = ts.Add(new TimeSpan(-365 * years, 0, 0, 0));

        }
        if (ts.Days > 30)
        {
            int months = ts.Days / 31;
            result += months.ToString() + " " + (months > 1 ? Resources.strMonths : Resources.strMonth) + " ";
            ts = ts.Add(new TimeSpan(-31 * months, 0, 0, 0));
        }

        if (ts.Days > 0)
            result += ts.Days.ToString() + " " + (ts.Days > 1 ? Resources.strDays : Resources.strDay) + " ";
        if (ts.Hours > 0)
            result += ts.Hours.ToString() + " " + (ts.Hours > 1 ? Resources.strHours : Resources.strHour) + " ";
        if (ts.Minutes > 0)
            result += ts.Minutes.ToString() + " " + (ts.Minutes > 1 ? Resources.strMinutes : Resources.strMinute) + " ";
        if (ts.Seconds > 0)
            result += ts.Seconds.ToString() + " " + (ts.Seconds > 1 ? Resources.strSeconds : Resources.strSecond) + " ";

        // Each part ends with a space and Trim removes the last one; a zero span yields an empty
        // string.
        return result.Trim();
    }

    /// <summary>
    /// Unlisted operation types give an empty string.
    /// </summary>
    public static string GetOperationTypeName(OperationTypes ot)
    {
        switch (ot)
        {
            case OperationTypes.Purge:
                return Resources.strPurge;
            case OperationTypes.Backup:
                return Resources.strBackup;
            case OperationTypes.Restore:
                return Resources.strRestore;
            case OperationTypes.All:
                return Resources.strAll;
            case OperationTypes.PreAction:
                return Resources.strPreAction;
            case OperationTypes.PostAction:
                return Resources.strPostAction;
            case OperationTypes.Collect:
            case OperationTypes.Disk_Image:
            case OperationTypes.Move:
                // These three have no resource text, so the enum name is shown with underscores
                // turned into spaces, e.g. Disk Image.
                return ot.ToString().Replace('_', ' ');
            default:
                return String.Empty;
        }
    }

	/// <summary>
	/// AllTime reuses the same text as OperationTypes.All; unlisted periods give an empty string.
	/// </summary>
	public static string GetHistoryPeriodName(HistoryVirtualControl.TimePeriod type)
	{
		switch(type)
        {
			case HistoryVirtualControl.TimePeriod.AllTime:
				return Resources.strAll;
            case HistoryVirtualControl.TimePeriod.LastDay:
				return Resources.strLastDay;
			case HistoryVirtualControl.TimePeriod.LastMonth:
				return Resources.strLastMonth;
			case HistoryVirtualControl.TimePeriod.LastWeek:
				return Resources.strLastWeek;
			case HistoryVirtualControl.TimePeriod.LastRun:
				return Resources.strPeriodLastRun;
			default:
				return String.Empty;
		}
	}

    public static string GetDayOfWeekName(DayOfWeek dayOfWeek)
    {
        switch (dayOfWeek)
        {
            case DayOfWeek.Monday:
                return Resources.strMonday;
            case DayOfWeek.Tuesday:
                return Resources.strTuesday;
            case DayOfWeek.Wednesday:
                return Resources.strWednesday;
            case DayOfWeek.Thursday:
                return Resources.strThursday;
            case DayOfWeek.Friday:
                return Resources.strFriday;
            case DayOfWeek.Saturday:
                return Resources.strSaturday;
            case DayOfWeek.Sunday:
                return Resources.strSunday;
            default:
                return String.Empty;
        }
    }

    public static string GetWeekNumberName(WeekNumber WeekNumber)
    {
        switch (WeekNumber)
        {
            case WeekNumber.First:
                return Resources.strWeekNumberFirst;
            case WeekNumber.Second:
                return Resources.strWeekNumberSecond;
            case WeekNumber.Third:					
				return Resources.strWeekNumberThird;
			case WeekNumber.Fourth:
                return Resources.strWeekNumberFourth;                
            case WeekNumber.Penultimate:
                return Resources.strWeekNumberPenultimate;
            case WeekNumber.Last:
                return Resources.strWeekNumberLast;
            default:
                return String.Empty;
        }
    }
    /// <summary>
    /// Unknown has its own text, while values outside the listed states give an empty string.
    /// </summary>
    public static string GetDriverStatusName(DriverStatus ds)
    {
        switch (ds)
        {
            case DriverStatus.NotInstalled:
                return Resources.strNotInstalled;
            case DriverStatus.Stopped:
                return Resources.strStopped;
            case DriverStatus.StopPending:
                return Resources.strStopPending;
            case DriverStatus.StartPending:
                return Resources.strStartPending;
            case DriverStatus.Running:
                return Resources.strRunning;
            case DriverStatus.ContinuePending:
                return Resources.strContinuePending;
            case DriverStatus.PausePending:
                return Resources.strPausePending;
            case DriverStatus.Paused:
                return Resources.strPaused;
            case DriverStatus.Unknown:
                return Resources.strUnknown;
            default:
                return String.Empty;
        }
    }
    /// <summary>
    /// Any value other than the two listed account types shows the unknown text.
    /// </summary>
    public static string GetAccountTypeName(AccountType at)
    {
        switch (at)
        {
            case AccountType.USbased:
                return Resources.strUSbased;
            case AccountType.UKbased:
                return Resources.strUKbased;
            default:
                return Resources.strUnknown;
        }
    }

    /// <summary>
    /// Values other than the three restore outcomes read as never.
    /// </summary>
    public static string GetDeletePlanName(DeletePlan dp)
    {
        switch (dp)
        {
            case DeletePlan.WhenRestoreSucceeds:
                return Resources.strWhenRestoreSucceeds;
            case DeletePlan.WhenRestoreFails:
                return Resources.strWhenRestoreFails;
            case DeletePlan.WhenRestoreCompletes:
                return Resources.strWhenRestoreCompletes;
            default:
                return Resources.strNever;
        }
    }

    /// <summary>
    /// Null shows the same not-available text as a null size, false shows No and true shows Yes.
    /// </summary>
    public static string FormatNullableSize(bool? b)
    {
        if (b == null)
            return Resources.strNABackupStorage;
        else
        {
            if (b == false)
                return Resources.strNo;
            else
                return Resources.strYes;
        }
    }
    public static string GetYesNoText(bool b)
    {
        return b ? Resources.strYes : Resources.strNo;
    }

    public static string GetEnabledText(bool value)
    {
        return value ? Resources.strEnabled : Resources.strDisabled;
    }

    /// <summary>
    /// A null size shows the not-available text; any value goes through FormatSize to the engine's
    /// formatter.
    /// </summary>
    public static string FormatNullableSize(long? size)
    {
        if (size == null)
            return Resources.strNABackupStorage;
        else
            return DisplayFormatter.FormatSize(size.Value);
    }

    public static string FormatSize(long size)
    {
        return TorbeRo.Backup.Engine.Status.SizeFormatter.Format(size);
    }
}
