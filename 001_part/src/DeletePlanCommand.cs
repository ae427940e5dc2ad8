/*
 * Deletes a stored backup plan chosen by name. It parses the name and help options, requires the
 * name, and takes the first plan whose name matches ignoring case under invariant culture. It then
 * removes that plan through PlanStore and reports the result.
 */
using System;
using TorbeRo.Backup.Engine;
using Plan = TorbeRo.Backup.Engine.Plan.Plan;

public static class DeletePlanCommand
{
    public static CommandOption BuildNameOption()
    {
        return new CommandOption(AppStrings.Messages.DeletePlanCommandName(), AppStrings.Messages.DeletePlanCommandDescription());
    }

    public static void Execute(string[] args)
    {
        CommandParser cl = new CommandParser();
        cl.Name = AppStrings.Messages.DeletePlanHelp() + Environment.NewLine + Environment.NewLine +
                  AppStrings.Messages.DeletePlanHelpExamples() + Environment.NewLine;
        CommandOption planName = new CommandOption(AppStrings.Messages.NameParam(), AppStrings.Messages.DeletePlanNameDescription());
        cl.Add(planName);
        CommandOption showHelp = new CommandOption(AppStrings.Messages.HelpParam(), AppStrings.Messages.DeletePlanHelpDescription());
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

        // The name is checked only after the help check, so help never reports a missing name.
        if (!planName.IsValid())
        {
            ConsoleOutput2.WriteError(AppStrings.Messages.DeletePlanNameNotSpecified(), new string[0]);
            return;
        }

        Plan plan = null;
        // The first match wins; a plan named "BACKUP" matches an argument of "backup".
        foreach (Plan p in PlanStore.GetAll())
        {
            if (p.Name.Equals(planName.Value, StringComparison.InvariantCultureIgnoreCase))
            {
                plan = p;
                break;
            }
        }

        if (plan == null)
        {
            ConsoleOutput2.WriteError(AppStrings.Messages.PlanNotFound(), new string[] { planName.Value });
            return;
        }

        // A failure during deletion prints only the exception message, and the success line is
        // skipped.
        try
        {
            PlanStore.Delete(plan);
            Console.WriteLine(AppStrings.Messages.PlanDeleted(), planName.Value);
        }
        catch (Exception ex)
        {
            ConsoleOutput2.WriteError(ex.Message, new string[0]);
        }
    }
}
