/*
 * Resolves cloud connections from account options and builds backup source and destination items
 * from command-line values. Both finders walk EngineSettings.Instance.Accounts and take the first
 * match; when nothing matches, they print an error and return null. BuildPlanItems checks each
 * value, prints a message for those it rejects, and returns the collected items.
 */
using System;
using TorbeRo.Backup.CommandLine.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;

public static class ConnectionResolver
{
    public static BaseConnection FindConnectionByName(CommandOption nameOption)
    {
        BaseConnection result = null;
        if (!nameOption.Exist)
        {
            ConsoleOutput2.WriteError(Resources.AccountNameNotSpecifiedError, new string[0]);
            return null;
        }

        foreach (BaseConnection connection in EngineSettings.Instance.Accounts)
        {
            // Display names compare case-insensitively, and the first match wins, so later
            // accounts with the same name are never returned.
            if (string.Compare(connection.DisplayName, nameOption.Value, true) == 0)
            {
                result = connection;
                break;
            }
        }

        if (result == null)
        {
            ConsoleOutput2.WriteError(Resources.AddPlan_AccountNotFoundError, new string[]
            {
                nameOption.Value
            });
            return null;
        }
        return result;
    }

    public static BaseConnection FindConnectionByIdOrName(CommandOption nameOption, CommandOption idOption)
    {
        BaseConnection result = null;
        // Either option suffices; with neither, an error is printed and null is returned before
        // any search.
        if (!nameOption.Exist && !idOption.Exist)
        {
            ConsoleOutput2.WriteError(Resources.AccountNotSpecifiedError, new string[0]);
            return null;
        }

        foreach (BaseConnection connection in EngineSettings.Instance.Accounts)
        {
            // When an ID is given, it alone decides the match, and the name is never consulted,
            // even if both options are present.
            if (idOption.Exist)
            {
                // A malformed ID matches no account.
                Guid id;
                if (!Guid.TryParse(idOption.Value, out id) || !connection.ID.Equals(id))
                {
                    continue;
                }
                result = connection;
                break;
            }
            if (string.Compare(connection.DisplayName, nameOption.Value, true) == 0)
            {
                result = connection;
                break;
            }
        }

        if (result == null)
        {
            // The error names the ID when one was given, otherwise the name.
            ConsoleOutput2.WriteError(Resources.AddPlan_AccountNotFoundError, new string[]
            {
                idOption.Exist ? idOption.Value : nameOption.Value
            });
            return null;
        }
        return result;
    }

    public static PlanItems BuildPlanItems(CommandOption source, CommandOption destination)
    {
        // Sources and destinations go into this one collection, sources first, each item built by
        // PlanItemFactory.
        PlanItems planItems = new PlanItems();
        if (source.Exist)
        {
            foreach (string value in source.Values)
            {
                // Without a Pro license a limited source is reported and skipped; any other source
                // must pass the cloud path check, and invalid ones are only printed as ignored.
                if (!LicenseChecker.IsPro && ServerLimitRules.IsLimited(value))
                {
                    string strMessageServerLimit = Resources.strMessageServerLimit;
                    string[] param = new string[]
                    {
                        EngineSettings.ProductName
                    };
                    ConsoleOutput2.WriteError(strMessageServerLimit, param);
                }
                else if (CloudPathChecker.IsValidPath(value))
                {
                    planItems.Add(PlanItemFactory.Create(value));
                }
                else
                {
                    Console.WriteLine(Resources.JsonHelpers_PlanItemsFromJson_Invalid_source_ignoring___0_, value);
                }
            }
        }
        if (destination.Exist)
        {
            foreach (string value2 in destination.Values)
            {
                // For destinations the limit message differs for MSP licenses, and it does not
                // skip the value: the folder path check below still runs and may add it.
                if (!LicenseChecker.IsPro && ServerLimitRules.IsLimited(value2))
                {
                    if (LicenseChecker.IsMSP)
                    {
                        string strMessageServerLimitSG = Resources.strMessageServerLimitSG;
                        string[] param = new string[]
                        {
                            EngineSettings.ProductName
                        };
                        ConsoleOutput2.WriteError(strMessageServerLimitSG, param);
                    }
                    else
                    {
                        string strMessageServerLimit2 = Resources.strMessageServerLimit;
                        string[] param = new string[]
                        {
                            EngineSettings.ProductName
                        };
                        ConsoleOutput2.WriteError(strMessageServerLimit2, param);
                    }
                }
                if (FolderPathChecker.IsValidPath(value2))
                {
                    planItems.Add(PlanItemFactory.Create(value2));
                }
                else
                {
                    Console.WriteLine(Resources.JsonHelpers_TryParsePlanItemFromJObject_Invalid_target_ignoring___0_, value2);
                }
            }
        }
        return planItems;
    }
}
