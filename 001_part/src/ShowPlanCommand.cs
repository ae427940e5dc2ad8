/*
 * Prints a stored backup plan's settings to the console. It parses name and ID options, requires
 * at least one, and finds the first plan matching the ID, or the name when no ID is given. It then
 * writes the plan's identity, sources, filter, encryption and schedule details. Lines about
 * filters, the cutoff date, the algorithm and the schedule depend on the plan's own values.
 */
using System;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Base.Schedule;

using Plan = TorbeRo.Backup.Engine.Plan.Plan;

public static class ShowPlanCommand
{
    public static CommandOption BuildOption()
    {
        return new CommandOption(AppStrings.Messages.ShowPlanCommandName(), AppStrings.Messages.ShowPlanCommandDescription() + Environment.NewLine);
    }

    public static void Execute(string[] args)
    {
        CommandParser cl = new CommandParser();
        cl.Name = AppStrings.Messages.ShowPlanHelp() + Environment.NewLine + Environment.NewLine +
                  AppStrings.Messages.ShowPlanHelpExamples() + Environment.NewLine;
        CommandOption planName = new CommandOption(AppStrings.Messages.NameParam(), AppStrings.Messages.ShowPlanNameDescription());
        cl.Add(planName);
        CommandOption planId = new CommandOption(AppStrings.Messages.IdParam(), AppStrings.Messages.ShowPlanIdDescription());
        cl.Add(planId);
        CommandOption showHelp = new CommandOption(AppStrings.Messages.HelpParam(), AppStrings.Messages.ShowPlanHelpDescription());
        showHelp.Alias.Add(AppStrings.Messages.QuestionAlias());
        showHelp.Alias.Add(AppStrings.Messages.HelpAlias());
        showHelp.Alias.Add(AppStrings.Messages.QAlias());
        showHelp.Alias.Add(AppStrings.Messages.HAlias());
        cl.Add(showHelp);
        cl.LoadCommandSettingsFromFile = false;
        cl.Parse(args);

        if (args.Length == 0 || showHelp.IsValid())
        {
            Console.Write(cl.GetHelp());
            return;
        }

        // The shared proxy setting is applied before the name or ID check.
        EngineSettings.Instance.Proxer.SetCommonProxy();
        // Either option is enough; when both are given the ID decides the match.
        if (!planName.IsValid() && !planId.IsValid())
        {
            ConsoleOutput2.WriteError(AppStrings.Messages.ShowPlanNotSpecified(), new string[0]);
            return;
        }

        Plan plan = null;
        // Every stored item is cast to Plan. When an ID is given it alone decides the match, and a
        // value that is not a Guid matches no plan.
        foreach (Plan p in PlanStore.GetAll())
        {
            if (planId.IsValid())
            {
                Guid id;
                if (!Guid.TryParse(planId.Value, out id) || !p.ID.Equals(id))
                {
                    continue;
                }
                plan = p;
                break;
            }

            // Name matching ignores case under invariant culture, so "nightly" finds "Nightly".
            if (p.Name.Equals(planName.Value, StringComparison.InvariantCultureIgnoreCase))
            {
                plan = p;
                break;
            }
        }
        if (plan == null)
        {
            ConsoleOutput2.WriteError(AppStrings.Messages.PlanNotFound(), new string[] { planId.IsValid() ? planId.Value : planName.Value });
            return;
        }

        // Output happens inside the try, so an exception partway leaves the lines already printed,
        // followed by the error message.
        try
        {
            Console.WriteLine(string.Format(AppStrings.Messages.PlanNameFormat(), plan.Name));
            Console.WriteLine(string.Format(AppStrings.Messages.PlanIdFormat(), plan.ID));
            Console.WriteLine(string.Format(AppStrings.Messages.AccountIdFormat(), plan.ConnectionID));
            Console.WriteLine(string.Format(AppStrings.Messages.SimpleFormat(), plan.IsSimple));
            Console.WriteLine(AppStrings.Messages.SourcesHeader());
            foreach (PlanItem item in plan.Items)
            {
                Console.WriteLine(string.Format(AppStrings.Messages.PathFormat(), item.Path));
            }
            Console.WriteLine(string.Format(AppStrings.Messages.FilterFormat(), plan.BackupFilter.FilterType));
            // Filter entries are printed only for Include or Exclude types; any other type shows
            // only its type name.
            if (plan.BackupFilter.FilterType == FilterTypes.Include)
            {
                Console.WriteLine(string.Format(AppStrings.Messages.IncludeFormat(), FilterFormatter.Format(plan.BackupFilter.Filters)));
            }
            if (plan.BackupFilter.FilterType == FilterTypes.Exclude)
            {
                Console.WriteLine(string.Format(AppStrings.Messages.ExcludeFormat(), FilterFormatter.Format(plan.BackupFilter.Filters)));
            }
            Console.WriteLine(string.Format(AppStrings.Messages.IncludeSystemAndHiddenFormat(), plan.BackupFilter.IncludeSystemAndHidden));
            // DateTime.MinValue means no cutoff and prints nothing; otherwise the UTC value is
            // shown in local time.
            if (plan.GetRealBackupOnlyAfterUTC() != DateTime.MinValue)
            {
                Console.WriteLine(string.Format(AppStrings.Messages.BackupOnlyNewerFormat(), plan.GetRealBackupOnlyAfterUTC().ToLocalTime()));
            }
            Console.WriteLine(string.Format(AppStrings.Messages.UseCompressionFormat(), plan.UseCompression));
            Console.WriteLine(string.Format(AppStrings.Messages.UseEncryptionFormat(), plan.UseEncryption));
            // The algorithm is shown only when encryption is on.
            if (plan.UseEncryption)
            {
                Console.WriteLine(string.Format(AppStrings.Messages.EncryptionAlgorithmFormat(), plan.EncryptionAlgorithm));
            }
            Console.WriteLine(string.Format(AppStrings.Messages.UseRrsFormat(), plan.UseRRS));
            Console.WriteLine(string.Format(AppStrings.Messages.ScheduleEnabled(), plan.Schedule.Enabled));
            if (plan.Schedule.Enabled)
            {
                Console.WriteLine(string.Format(AppStrings.Messages.RecurFormat(), plan.Schedule.RecurType));
                // Builds today's date with the schedule's hour and minute and zero seconds,
                // formatted as a short time in the current culture; Hour 14 and Minutes 5 give
                // "14:05" or "2:05 PM". An hour or minute out of range makes the DateTime
                // constructor throw, which the catch below reports.
                string onceTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, plan.Schedule.Hour, plan.Schedule.Minutes, 0).ToShortTimeString();
                switch (plan.Schedule.RecurType)
                {
                    // A one-time schedule prints its OnceDate instead of the built time.
                    case RecurType.Once:
                        Console.WriteLine(string.Format(AppStrings.Messages.StartAtFormat(), plan.Schedule.OnceDate));
                        break;
                    case RecurType.Daily:
                        Console.WriteLine(string.Format(AppStrings.Messages.StartAtFormat(), onceTime));
                        break;
                    case RecurType.Weekly:
                        // Each day is followed by the separator, then outer whitespace and
                        // trailing commas are trimmed. With a separator of ", ", Monday and Friday
                        // give "Monday, Friday, ", which becomes "Monday, Friday".
                        string weekInfo = string.Empty;
                        foreach (DayOfWeek d in plan.Schedule.WeekDays)
                        {
                            weekInfo += (d + AppStrings.Messages.Separator());
                        }
                        weekInfo = weekInfo.Trim().TrimEnd(',');
                        Console.WriteLine(string.Format(AppStrings.Messages.StartWeeklyFormat(), weekInfo));
                        Console.WriteLine(string.Format(AppStrings.Messages.StartAtFormat(), onceTime));
                        break;
                    // Monthly schedules print either a week number and weekday or a day of month,
                    // plus the start time; recur types without a case print only the recur line.
                    case RecurType.MonthDayOfWeek:
                        Console.WriteLine(string.Format(AppStrings.Messages.StartMonthlyByWeekDayFormat(), plan.Schedule.WeekNumber, plan.Schedule.DayOfWeek));
                        Console.WriteLine(string.Format(AppStrings.Messages.StartAtFormat(), onceTime));
                        break;
                    case RecurType.MonthDate:
                        Console.WriteLine(string.Format(AppStrings.Messages.StartMonthlyByDayFormat(), plan.Schedule.DayOfMonth));
                        Console.WriteLine(string.Format(AppStrings.Messages.StartAtFormat(), onceTime));
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            ConsoleOutput2.WriteError(ex.Message, new string[0]);
        }
    }

}
