using System;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;

/// <summary>
/// What the plan commands share: the plan, its account and sources, the parser with the options
/// every plan command has, and the steps that apply them. BackupPlanCommand and EditPlanCommand
/// name the same state in two ways (plan and CurrentPlan, and so on).
/// </summary>
public class CommandBase : ConsoleOutput
{
    public const string CommandDaily = "daily";
    public const string CommandWeekly = "weekly";
    public const string CommandMonthly = "monthly";
    public const string CommandDayOfMonth = "dayofmonth";
    public const string CommandContinuous = "continuous";
    public const string CommandRealTime = "realtime";
    public const string CommandYes = "yes";
    public const string CommandNo = "no";
    public const string AddCommand_SendReportSwitch_OnlyWhenFails = "errorOnly";

    protected static CommandParser parameters;
    protected static Plan plan;
    protected static BaseConnection connection;
    protected static PlanItems items;
    protected static string parameterDescription;
    protected static CommandOption helpParameter;

    public static CommandOption FilesOption;
    public static CommandOption FoldersOption;
    public static CommandOption CompressionOption;
    public static CommandOption IncludeFilterOption;
    public static CommandOption ExcludeFilterOption;

    public static CommandParser Parser { get { return parameters; } set { parameters = value; } }
    public static Plan CurrentPlan { get { return plan; } set { plan = value; } }
    public static BaseConnection SelectedConnection { get { return connection; } set { connection = value; } }
    public static PlanItems PlanItems { get { return items; } set { items = value; } }
    public static string HelpText { get { return parameterDescription; } set { parameterDescription = value; } }
    public static CommandOption HelpOption { get { return helpParameter; } set { helpParameter = value; } }
    public static CommandOption AccountNameOption { get { return accountNameParameter; } set { accountNameParameter = value; } }
    public static CommandOption AccountIdOption { get { return accountIdParameter; } set { accountIdParameter = value; } }

    /// <summary>
    /// Starts a plan command: forgets the plan of an earlier one and returns a parser with the
    /// source, compression, filter and account options.
    /// </summary>
    public static CommandParser CreateParser()
    {
        plan = null;
        connection = null;
        items = null;
        CommandParser parser = new CommandParser();
        FilesOption = new CommandOption("files", "File to back up (full path; may be given more than once)");
        parser.Add(FilesOption);
        FoldersOption = new CommandOption("folders", "Folder to back up (full path; may be given more than once)");
        parser.Add(FoldersOption);
        CompressionOption = new CommandOption("compression", "Compress the files", "yes|no");
        parser.Add(CompressionOption);
        IncludeFilterOption = new CommandOption("include", "Back up only the files that match these masks, e.g. *.doc;*.xls");
        parser.Add(IncludeFilterOption);
        ExcludeFilterOption = new CommandOption("exclude", "Do not back up the files that match these masks, e.g. *.tmp");
        parser.Add(ExcludeFilterOption);
        parser.Add(GetAddConnectionParameters());
        return parser;
    }

    /// <summary>
    /// Refuses include and exclude filters together and builds the sources given; without any,
    /// the plan keeps the sources it has.
    /// </summary>
    public static bool ValidateOptions()
    {
        if (IncludeFilterOption.Exist && ExcludeFilterOption.Exist)
        {
            ConsoleOutput2.WriteError(AppStrings.Messages.IncludeExcludeConflict(), new string[0]);
            return false;
        }
        PlanItems given = ConnectionResolver.BuildPlanItems(FilesOption, FoldersOption);
        if (items == null || given.Count > 0)
        {
            items = given;
        }
        return true;
    }

    /// <summary>
    /// Applies compression and the include or exclude masks to the plan.
    /// </summary>
    public static void ApplyCommonSettings()
    {
        if (CompressionOption.Exist)
        {
            plan.UseCompression = CompressionOption.BoolValue;
        }
        if (IncludeFilterOption.Exist)
        {
            plan.BackupFilter.FilterType = FilterTypes.Include;
            plan.BackupFilter.Filters.AddRange(IncludeFilterOption.Value.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries));
        }
        if (ExcludeFilterOption.Exist)
        {
            plan.BackupFilter.FilterType = FilterTypes.Exclude;
            plan.BackupFilter.Filters.AddRange(ExcludeFilterOption.Value.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }

    /// <summary>
    /// Prints the help text when no argument or the help option is given.
    /// </summary>
    public static bool ShowHelpIfRequested(string[] args)
    {
        if (args.Length == 0 || helpParameter.Exist)
        {
            Console.Write(parameters.GetHelpText());
            return true;
        }
        return false;
    }

    public static bool CommandHelpShowed(string[] args)
    {
        return ShowHelpIfRequested(args);
    }
}
