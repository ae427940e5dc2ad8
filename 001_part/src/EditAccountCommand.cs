/*
 * Edits a stored cloud account from the command line. It finds the account by its exact
 * DisplayName and writes each supplied option to whichever property the account's connection type
 * uses. Options that were not given leave their fields unchanged. Updated accounts are passed to
 * UpdateAccounts and then EngineSettings.Save. Any exception after the name check is printed as an
 * error and nothing further is done.
 */
using System;
using TorbeRo.Backup.CommandLine.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;

public static class EditAccountCommand
{
    public static CommandOption BuildOption()
    {
        return new CommandOption(AppStrings.Messages.EditAccountCommandName(), Resources.EditAccount_GetParameter_Edit_account_command);
    }

    public static void Execute(string[] args)
    {
        CommandParser cl = new CommandParser();
        cl.Name = Resources.strEditAccountCommandHelp;
        CommandOption accountName = new CommandOption(AppStrings.Messages.TargetNameParam(), Resources.EditAccount_Run_accountName_Account_name_to_edit);
        cl.Add(accountName);
        CommandOption newAccountName = new CommandOption(AppStrings.Messages.NameParam(), Resources.EditAccount_Run_newAccountName_Rename_account);
        cl.Add(newAccountName);
        CommandOption accessKey = new CommandOption(AppStrings.Messages.KeyParam(), Resources.strAccessKeyParameterDescription);
        cl.Add(accessKey);
        CommandOption secretKey = new CommandOption(AppStrings.Messages.SecretKeyParam(), Resources.strSecretKeyParameterDescription);
        cl.Add(secretKey);
        CommandOption servicePoint = new CommandOption(AppStrings.Messages.ServicePointParam(), Resources.strServicePointParameterDescription);
        cl.Add(servicePoint);
        CommandOption bucket = new CommandOption(AppStrings.Messages.BucketParam(), Resources.strBackupNameParameterDescription);
        cl.Add(bucket);
        CommandOption backupPath = new CommandOption(AppStrings.Messages.BackupPathParam(), Resources.strBackupPrefixParameterDescription);
        cl.Add(backupPath);
        CommandOption ssl = new CommandOption(AppStrings.Messages.SslParam(), Resources.strSslParameterDescription);
        cl.Add(ssl);
        var showHelp = new CommandOption(AppStrings.Messages.HelpParam(), Resources.strAddAccountShowHelpParameterDescription);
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

        // Only the account name is required; every other option is optional.
        if (!accountName.IsValid())
        {
            ConsoleOutput2.WriteError(Resources.strAccountNameIsNotSpecifed, new string[0]);
            return;
        }

        try
        {
            EngineSettings.Instance.Proxer.SetCommonProxy();
            BaseConnection account = null;
            // string.Equals here is ordinal and case-sensitive, so "Main" does not match "main".
            // The first match wins.
            foreach (BaseConnection c in EngineSettings.Instance.Accounts)
            {
                if (c.DisplayName.Equals(accountName.Value))
                {
                    account = c;
                    break;
                }
            }
            if (account == null)
            {
                ConsoleOutput2.WriteError(string.Format(Resources.EditAccount_Run_Account_not_found, accountName.Value), new string[0]);
                return;
            }

            // The rename is applied to the account already found, so the later edits still go to
            // the same object.
            if (newAccountName.IsValid())
            {
                account.DisplayName = newAccountName.Value;
            }

            // The access key maps to a different property per type: Key for S3, AccountName for
            // Azure and AccessKey for Google. File-system accounts ignore it. The type checks run
            // in order, so the first matching type wins.
            if (accessKey.IsValid())
            {
                if (account is S3Connection)
                {
                    (account as S3Connection).Key = accessKey.Value;
                } else
                if (account is AzureConnection)
                {
                    (account as AzureConnection).AccountName = accessKey.Value;
                }
                else if (account is FileSystemConnection)
                {
                }
                else if (account is GoogleConnection)
                {
                    (account as GoogleConnection).AccessKey = accessKey.Value;
                }
                else if (account is ScalityConnection)
                {
                    (account as ScalityConnection).Key = accessKey.Value;
                }
                else if (account is WalrusConnection)
                {
                    (account as WalrusConnection).Key = accessKey.Value;
                }
                else
                {
                    (account as S3CommonConnection).Key = accessKey.Value;
                }
            }

            // For the secret key, Azure takes SharedKey and file-system accounts ignore it. Other
            // types fall through to S3CommonConnection. A type matching none of these is only
            // logged, and the rest of the edit and the save still run.
            if (secretKey.IsValid())
            {
                if (account is S3Connection)
                {
                    (account as S3Connection).SecretKey = secretKey.Value;
                }
                else if (account is AzureConnection)
                {
                    (account as AzureConnection).SharedKey = secretKey.Value;
                }
                else if (account is FileSystemConnection)
                {
                }
                else if (account is GoogleConnection)
                {
                    (account as GoogleConnection).SecretKey = secretKey.Value;
                }
                else if (account is S3CommonConnection)
                {
                    (account as S3CommonConnection).SecretKey = secretKey.Value;
                }
                else
                {
                    Log.ErrorFormat4(AppStrings.Messages.UnknownAccountType(), account.GetType());
                }
            }

            // The service point is only written for Walrus or S3-common accounts; any other type
            // ignores it without a message.
            if (servicePoint.IsValid())
            {
                if (account is WalrusConnection)
                {
                    (account as WalrusConnection).ServicePoint = servicePoint.Value;
                } else if(account is S3CommonConnection)
                {
                    (account as S3CommonConnection).ServicePoint = servicePoint.Value;
                }
            }
            
            // A bucket value is ignored for file-system accounts, while the backup path applies to
            // every type.
            if (bucket.IsValid() && !(account is FileSystemConnection))
            {
                account.Bucket = bucket.Value;
            }
            if (backupPath.IsValid())
            {
                account.BackupPath = backupPath.Value;
            }

            // SSL is only changed when the account reports SSL support; otherwise the option is
            // ignored without a message.
            if (ssl.IsValid() && account.IsSupportSSL)
            {
                account.UseSSL = ssl.BoolValue;
            }

            // The in-memory account list is updated before Save writes the settings, and the
            // success line prints only if both calls return normally.
            EngineSettings.Instance.UpdateAccounts(account, true);
            EngineSettings.Save();

            Console.WriteLine(Resources.Account_is_successfully_modified);
        }
        catch (Exception ex)
        {
            ConsoleOutput2.WriteError(ex.Message, new string[0]);
        }
    }

}
