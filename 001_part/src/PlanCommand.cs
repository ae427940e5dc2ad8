/*
 * Implements the plan command. ExecutePlan either lists every stored plan with its number, name,
 * ID and status, or starts one plan chosen by ID or name. Listing takes precedence when both
 * options are given, and an empty argument list or the help option prints usage instead.
 */
using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;

public class PlanCommand : ConsoleOutput
{
	public static CommandOption CreatePlanOption()
	{
		CommandOption result = new CommandOption(AppStrings.Messages.PlanCommandName(), AppStrings.Messages.PlanCommandDescription());
		return result;
	}

	public static void ExecutePlan(string[] args)
	{
		CommandParser parser = new CommandParser();
		parser.SetUsage(AppStrings.Messages.PlanUsage());
		CommandOption runOption = new CommandOption(AppStrings.Messages.RunOption(), AppStrings.Messages.RunOptionDescription());
		runOption.Aliases().Add(AppStrings.Messages.RunAlias());
		parser.AddOption(runOption);
		CommandOption listOption = new CommandOption(AppStrings.Messages.ListOption(), AppStrings.Messages.ListOptionDescription());
		listOption.Aliases().Add(AppStrings.Messages.ListAlias());
		// The list option works as a bare flag with no value.
		listOption.IsValueRequired = false;
		parser.AddOption(listOption);
		parser.AddOption(ConsoleOutput.CreateQuietOption());
		CommandOption helpOption = new CommandOption(AppStrings.Messages.HelpOption(), AppStrings.Messages.PlanHelpDescription());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias1());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias2());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias3());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias4());
		parser.AddOption(helpOption);
		parser.Examples.Add(new KeyValue(AppStrings.Messages.PlanExampleCommand(), AppStrings.Messages.PlanExampleDescription()));
		parser.Parse(args);
		if (args.Length == 0 || helpOption.IsSet())
		{
			Console.Write(parser.GetHelpText());
			return;
		}
		if (listOption.IsSet())
		{
			Console.WriteLine(AppStrings.Messages.PlanListHeader());
			int num = 1;
			foreach (BasePlan basePlan in PlanStore.GetPlans())
			{
				// Numbers start at 1 and follow PlanStore order.
				Console.WriteLine(AppStrings.Messages.PlanLineFormat(), num, basePlan.Name);
				Console.WriteLine(AppStrings.Messages.PlanIdFormat(), basePlan.ID);
				string text = string.Empty;
				// A plan without a Status shows the never-run text; otherwise it shows the running
				// text or its LastRunResult.
				if (basePlan.Status != null)
				{
					if (basePlan.Status.IsRunning)
					{
						text = AppStrings.Messages.PlanRunning();
					}
					else
					{
						text = basePlan.Status.LastRunResult;
					}
				}
				else
				{
					text = AppStrings.Messages.PlanNeverRun();
				}
				Console.WriteLine(AppStrings.Messages.PlanStatusFormat(), text);
				num++;
			}
		}
		else if (runOption.IsSet())
		{
			// A value that is not a GUID makes the constructor throw; the empty catch leaves guid
			// as Guid.Empty, so matching relies on names.
			Guid guid = Guid.Empty;
			try
			{
				guid = new Guid(runOption.Value);
			}
			catch
			{
			}
			BasePlan selectedPlan = null;
			using (IEnumerator<BasePlan> enumerator = PlanStore.GetPlans().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					BasePlan presentPlan = enumerator.Current;
					// Each plan is tested by ID and then by case-sensitive name, and the first
					// plan in store order that matches either test is chosen.
					if (presentPlan.ID.Equals(guid))
					{
						selectedPlan = presentPlan;
						break;
					}
					if (string.Compare(presentPlan.Name, runOption.Value) == 0)
					{
						selectedPlan = presentPlan;
						break;
					}
				}
			}
			// If nothing matches, a counted error names the value given and no plan is started.
			if (selectedPlan == null)
			{
				ConsoleOutput2.WriteError(AppStrings.Messages.PlanNotFoundFormat(), runOption.Value);
				return;
			}
			selectedPlan.Start(false, false);
			ConsoleOutput.Write(AppStrings.Messages.PlanStarted());
		}
	}
}
