/*
 * Starts the backup console as a Windows Forms application and returns the process exit code. On a
 * business edition whose default settings folder has no settings files yet, it first imports
 * settings, plans and options from an existing product data folder. It then sets up logging and
 * remoting, and handles command-line switches that run one service, driver, license or account
 * task and exit with a code. If no switch acts, it checks the master password, the expiry date and
 * the license, then runs either the console form (no arguments) or the plan-creation form fed by
 * the arguments. Two overloaded handlers send unhandled exceptions to a details dialog, and the
 * finally block always logs request counters and completes the session.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TorbeRo.Backup.Console;
using TorbeRo.Backup.Console.Controls.Options;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Status.Monitoring;
using TorbeRo.Base;
using StringTable = Localization.StringTable;

internal static class ConsoleLauncher
{
    #region static mehtods

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
        // Everything runs inside this try. A WebException is shown through the proxy-aware box and
        // any other exception in a plain error box. Every path, including the early returns below,
        // passes through the finally block.
        try
        {
            // Registered first so that exceptions on any thread during startup are logged. The
            // compiler picks the UnhandledExceptionEventArgs overload from the delegate type.
            AppDomain.CurrentDomain.UnhandledException += OnApplicationThreadException;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The in-memory event list size is set from settings before any of the log lines below
            // are written.
            TordaFenLogger.InMemoryEventListSize = EngineSettings.Instance.LogInMemoryEventListSize;

            ErrorLogger.WriteLine(StringTable.StartingConsole());
            // The version shown is the file version of the executing assembly, read from its
            // location on disk.
            ErrorLogger.WriteLine(StringTable.ProgramInfo(), EngineSettings.ProductName, FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);

            // Import runs only on a business edition whose default settings folder has no file
            // matching the settings mask, which is the first start after installation.
            if (FeatureFlags.IsBusinessEdition() && DirectoryUtil.GetFiles(EngineSettings.DefaultSettingsFolder, StringTable.SettingsFileMask()).Length == 0)
            {
                // Logging is held at files-processing-only while importing; the configured level
                // is applied at the logging setup after the import.
                TordaFenLogger.LoggingLevel = LoggingLevel.FilesProcessingOnly;

                DirectoryInfo userDataFolder;
                DirectoryInfo commonDataFolder;

                // Candidate folders under CommonApplicationData are tested in this order, and the
                // first that exists is used. For example, if the tenant folder exists, none of the
                // product folders is examined. The later branches append the folder name by plain
                // concatenation, so those resource values must carry their own leading separator.
                if (FeatureFlags.IsWindows() && new DirectoryInfo(PathUtil2.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), StringTable.TenantDataFolder())).Exists)
                {
                    string applicationDataFolder = PathUtil2.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), StringTable.TenantDataFolder());

                    ErrorLogger.WriteLine(StringTable.ImportingSettingsFrom(), StringTable.TenantDataFolder());
                    ErrorLogger.WriteLine(StringTable.DefaultSettingsFolderIs(), applicationDataFolder);

                    userDataFolder = new DirectoryInfo(PathUtil2.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StringTable.TenantDataFolder()));
                    commonDataFolder = new DirectoryInfo(applicationDataFolder);
                }
                else if (FeatureFlags.IsWindows() && new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderExchange).Exists)
                {
                    ErrorLogger.WriteLine(StringTable.ImportingSettingsFrom(), TorbeRo.Backup.Product.Resources.ApplicationDataFolderExchange);
                    ErrorLogger.WriteLine(StringTable.DefaultSettingsFolderIs(), TorbeRo.Backup.Product.Resources.ApplicationDataFolderExchange);

                    userDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderExchange);
                    commonDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderExchange);
                }
                else if (FeatureFlags.IsWindows() && new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderSQL).Exists)
                {
                    ErrorLogger.WriteLine(StringTable.ImportingSettingsFrom(), TorbeRo.Backup.Product.Resources.strProductNameSQL);
                    ErrorLogger.WriteLine(StringTable.DefaultSettingsFolderIs(), TorbeRo.Backup.Product.Resources.strProductNameSQL);

                    userDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderSQL);
                    commonDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderSQL);
                }
                else if (FeatureFlags.IsWindows() && new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderSystemImage).Exists)
                {
                    ErrorLogger.WriteLine(StringTable.ImportingSettingsFrom(), TorbeRo.Backup.Product.Resources.ApplicationDataFolderSystemImage);
                    ErrorLogger.WriteLine(StringTable.DefaultSettingsFolderIs(), TorbeRo.Backup.Product.Resources.ApplicationDataFolderSystemImage);

                    userDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderSystemImage);
                    commonDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderSystemImage);
                }
                else if ((FeatureFlags.IsSqlProduct()
                          || FeatureFlags.IsSystemImageProduct()
                          || FeatureFlags.IsExchangeProduct()
                          || FeatureFlags.IsHyperVProduct())
                         && new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderSE).Exists)
                {
                    ErrorLogger.WriteLine(StringTable.ImportingSettingsFrom(), TorbeRo.Backup.Product.Resources.strProductNameSE);
                    ErrorLogger.WriteLine(StringTable.DefaultSettingsFolderIs(), TorbeRo.Backup.Product.Resources.strProductNameSE);

                    userDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderSE);
                    commonDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolderSE);
                }
                else
                {
                    // The default pair is assigned even when neither folder exists; the Exists
                    // check that follows then skips the whole import.
                    ErrorLogger.WriteLine(StringTable.ImportingSettingsFrom(), TorbeRo.Backup.Product.Resources.strProductName);
                    ErrorLogger.WriteLine(StringTable.DefaultSettingsFolderIs(), TorbeRo.Backup.Product.Resources.strProductName);

                    userDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolder);
                    commonDataFolder = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + TorbeRo.Backup.Product.Resources.ApplicationDataFolder);
                }

                // All import work depends on the common folder existing. If it does not, nothing
                // is copied and only the logging level was changed.
                if (commonDataFolder.Exists)
                {
                    // The license file in the common folder decides the source of the data: common
                    // user mode copies from the common folder, otherwise from the local per-user
                    // folder.
                    LicenseData importedLicense = LicenseData.Load(PathUtil2.Combine(commonDataFolder.FullName, StringTable.LicenseFileName()));
                    bool commonUserMode = importedLicense.CommonUserMode;
                    DirectoryInfo sourceFolder = commonUserMode ? commonDataFolder : userDataFolder;
                    if (sourceFolder.Exists)
                    {
                        // With isDefaultImport true, the license and options files at the top
                        // level are not copied. The options file is taken from the common folder
                        // next, and the license contributes only its user email.
                        ImportUserData(sourceFolder, new DirectoryInfo(EngineSettings.DefaultSettingsFolder), true);
                    }

                    // The options file name is used as a search pattern, and only the first match
                    // is copied, overwriting the current options file.
                    FileInfo[] optionsFiles = commonDataFolder.GetFiles(StringTable.OptionsFileName());
                    if (optionsFiles.Length > 0)
                    {
                        optionsFiles[0].CopyTo(AppOptionsStore.GetOptionsFilePath(), true);
                    }

                    // The steps run in order: the default folder is updated, settings are loaded
                    // from it, the logging path is reset and the result is saved. This makes the
                    // imported settings and the new logging path persist together.
                    ErrorLogger.Write(StringTable.SettingsImported());
                    LicenseData.Instance.UserEmail = importedLicense.UserEmail;
                    LicenseData.Save();
                    EngineSettings.UpdateDefaultSettingsFolder();
                    EngineSettings.Load();
                    EngineSettings.Instance.SetDefaultLoggingPath();
                    EngineSettings.Save();

                    // Every imported plan is scanned. A post action whose command line contains
                    // the obsolete command is disabled and cleared, and only those plans are saved
                    // again.
                    foreach (BasePlan plan in PlanManager.GetPlans())
                    {
                        // A direct cast is used here, so Post must be a BackupAction or null.
                        var postAction = (BackupAction)plan.Actions.Post;
                        if (postAction != null && postAction.CommandLine != null && postAction.CommandLine.Contains(StringTable.ObsoletePostActionCommand()))
                        {
                            postAction.Enabled = false;
                            postAction.CommandLine = string.Empty;
                            PlanManager.SavePlan(plan);
                        }
                    }
                }
            }

            // Whether or not an import ran, the logger now switches to the configured file and
            // level. The events buffered in memory are then handed on at that level.
            TordaFenLogger.LogFileName = EngineSettings.Instance.ConsoleLogFilePath;
            TordaFenLogger.LoggingLevel = EngineSettings.Instance.LoggingLevel;
            TordaFenLogger.SaveInMemoryEvents(EngineSettings.Instance.LoggingLevel);

            Initializer.ConfigureRemoting();

            // A non-business edition started with no arguments on a server OS that is not a domain
            // controller shows an error and exits with 0. If any argument is present, this check
            // is skipped.
            if (!FeatureFlags.IsBusinessEdition() && (args == null || args.Length < 1) && OperatingSystemInfo.IsServerOs() && !OperatingSystemInfo.IsDomainController())
            {
                ErrorLogger.Error(StringTable.CannotRunOnServerOs());
                System.Windows.Forms.MessageBox.Show(String.Format(TorbeRo.Backup.Console.Properties.Resources.strCannotRunDesktopVersionOnServerOS, EngineSettings.ProductName), EngineSettings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }

            // Options must be loaded here because the master password check and the remote-managed
            // test read them later.
            AppOptionsStore.EnsureLoaded();

            // Each CommandOption is registered with a switch name and an alias. Adding a parameter
            // means the switch carries a value, read later with HasValue and GetIntValue.
            var commonSwitchesParser = new ArgumentParser();
            commonSwitchesParser.AddSwitch(StringTable.ClearMasterPasswordSwitch());

            var releaseLicenseOption = new CommandOption(StringTable.ReleaseLicenseSwitch(), StringTable.ReleaseLicenseAlias());
            releaseLicenseOption.GetParameters().Add(StringTable.ReleaseLicenseParameter());
            commonSwitchesParser.AddOption(releaseLicenseOption);

            var createEventSourceOption = new CommandOption(StringTable.CreateEventSourceSwitch(), StringTable.CreateEventSourceAlias());
            commonSwitchesParser.AddOption(createEventSourceOption);

            var mainWindowOption = new CommandOption(StringTable.MainWindowSwitch(), StringTable.MainWindowAlias());
            mainWindowOption.GetParameters().Add(StringTable.MainWindowParameter());
            commonSwitchesParser.AddOption(mainWindowOption);

            var removeDiskDriverOption = new CommandOption(StringTable.RemoveDiskDriverSwitch(), StringTable.RemoveDiskDriverAlias());
            removeDiskDriverOption.GetParameters().Add(StringTable.RemoveDiskDriverParameter());
            commonSwitchesParser.AddOption(removeDiskDriverOption);

            var installDiskDriverOption = new CommandOption(StringTable.InstallDiskDriverSwitch(), StringTable.InstallDiskDriverAlias());
            installDiskDriverOption.GetParameters().Add(StringTable.InstallDiskDriverParameter());
            commonSwitchesParser.AddOption(installDiskDriverOption);

            var stopServiceOption = new CommandOption(StringTable.StopServiceSwitch(), StringTable.StopServiceAlias());
            commonSwitchesParser.AddOption(stopServiceOption);

            var startServiceOption = new CommandOption(StringTable.StartServiceSwitch(), StringTable.StartServiceAlias());
            commonSwitchesParser.AddOption(startServiceOption);

            var restartServiceOption = new CommandOption(StringTable.RestartServiceSwitch(), StringTable.RestartServiceAlias());
            commonSwitchesParser.AddOption(restartServiceOption);

            var serviceAccountOption = new CommandOption(StringTable.ServiceAccountSwitch(), StringTable.ServiceAccountAlias());
            serviceAccountOption.GetParameters().Add(StringTable.ServiceAccountParameter());
            commonSwitchesParser.AddOption(serviceAccountOption);

            var editAccountNameOption = new CommandOption(StringTable.EditAccountNameSwitch(), StringTable.EditAccountNameAlias());
            editAccountNameOption.GetParameters().Add(StringTable.EditAccountNameParameter());
            commonSwitchesParser.AddOption(editAccountNameOption);

            commonSwitchesParser.Parse(args);

            // Switches are acted on in a fixed order, and the first enabled one returns. The order
            // is release license, event source, remove driver, install driver, stop, restart,
            // start, then service account. For example, stop and start given together only stop
            // the service.
            if (releaseLicenseOption.IsEnabled())
            {
                ErrorReporter.ReleaseLicense(null, TorbeRo.Backup.Console.Properties.Resources.strReleaseLicenseMessage2);
                // License release and event source creation exit with 0, not with one of the
                // ExitCode constants.
                return 0;
            }

            if (createEventSourceOption.IsEnabled())
            {
                ErrorReporter.CreateEventSource();
                return 0;
            }

            // The main window switch carries a window handle as an integer. It is used only to
            // parent the error box; without it, a failure is just logged.
            if (removeDiskDriverOption.IsEnabled())
            {
                try
                {
                    VirtualDiskOptions.RemoveiSCSIDiskDriver();
                    // Driver tasks report ExitCodeCompleted (1000) on success and ExitCodeFailed
                    // on error.
                    return ExitCodeCompleted;
                }
                catch (Exception e)
                {
                    ErrorLogger.Error(StringTable.RemoveDiskDriverFailed(), e);

                    if (mainWindowOption.IsEnabled() && mainWindowOption.HasValue())
                    {
                        var myOwner = new OwnerWindow();
                        myOwner.SetHandle(new IntPtr(mainWindowOption.GetIntValue()));
                        MessageBox.Show(Control.FromHandle(myOwner.Handle), e.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK);
                    }
                    return ExitCodeFailed;
                }
            }

            if (installDiskDriverOption.IsEnabled())
            {
                try
                {
                    var virtualDiskOptions = new VirtualDiskOptions();
                    // Unlike removal, installation always passes an owner window, using a zero
                    // handle when no main window value was given.
                    IntPtr ownerHandle = IntPtr.Zero;
                    if (mainWindowOption.IsEnabled() && mainWindowOption.HasValue())
                    {
                        ownerHandle = new IntPtr(mainWindowOption.GetIntValue());
                    }
                    var myOwner = new OwnerWindow();
                    myOwner.SetHandle(ownerHandle);

                    return virtualDiskOptions.InstallDiskDriver(myOwner) ? ExitCodeCompleted : ExitCodeFailed;
                }
                catch (Exception e)
                {
                    ErrorLogger.Error(StringTable.InstallDiskDriverFailed(), e);

                    if (mainWindowOption.IsEnabled() && mainWindowOption.HasValue())
                    {
                        var errorOwner = new OwnerWindow();
                        errorOwner.SetHandle(new IntPtr(mainWindowOption.GetIntValue()));
                        MessageBox.Show(Control.FromHandle(errorOwner.Handle), e.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK);
                    }
                    return ExitCodeFailed;
                }
            }

            if (stopServiceOption.IsEnabled())
            {
                try
                {
                    WindowsServiceManager.StopService(true, null);
                    // Service tasks report ExitCodeAccepted (2000) rather than ExitCodeCompleted.
                    return ExitCodeAccepted;
                }
                catch (Exception e)
                {
                    ErrorLogger.Error(StringTable.StopServiceFailed(), e);

                    if (mainWindowOption.IsEnabled() && mainWindowOption.HasValue())
                    {
                        var myOwner = new OwnerWindow();
                        myOwner.SetHandle(new IntPtr(mainWindowOption.GetIntValue()));
                        MessageBox.Show(Control.FromHandle(myOwner.Handle), e.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK);
                    }
                    return ExitCodeFailed;
                }
            }

            if (restartServiceOption.IsEnabled())
            {
                try
                {
                    WindowsServiceManager.RestartService(null);
                    return ExitCodeAccepted;
                }
                catch (Exception e)
                {
                    ErrorLogger.Error(StringTable.RestartServiceFailed(), e);

                    if (mainWindowOption.IsEnabled() && mainWindowOption.HasValue())
                    {
                        var myOwner = new OwnerWindow();
                        myOwner.SetHandle(new IntPtr(mainWindowOption.GetIntValue()));
                        MessageBox.Show(Control.FromHandle(myOwner.Handle), e.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK);
                    }
                    return ExitCodeFailed;
                }
            }

            if (startServiceOption.IsEnabled())
            {
                try
                {
                    WindowsServiceManager.StartService(true, null);
                    return ExitCodeAccepted;
                }
                catch (Exception e)
                {
                    ErrorLogger.Error(StringTable.StartServiceFailed(), e);

                    if (mainWindowOption.IsEnabled() && mainWindowOption.HasValue())
                    {
                        var myOwner = new OwnerWindow();
                        myOwner.SetHandle(new IntPtr(mainWindowOption.GetIntValue()));
                        MessageBox.Show(Control.FromHandle(myOwner.Handle), e.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK);
                    }
                    return ExitCodeFailed;
                }
            }

            // The service account task runs only when a main window handle is supplied. Otherwise
            // the switch is ignored and startup continues normally.
            if (serviceAccountOption.IsEnabled() && mainWindowOption.IsEnabled() && mainWindowOption.HasValue())
            {
                var myOwner = new OwnerWindow();
                myOwner.SetHandle(new IntPtr(mainWindowOption.GetIntValue()));
                try
                {
                    bool isRestoreRestartBeEnabled = true;
                    if (editAccountNameOption.IsEnabled() && editAccountNameOption.HasValue())
                    {
                        // This defaults to true when the switch is absent. A value of 1 keeps it
                        // true and any other value makes it false; for example, a value of 0 gives
                        // false.
                        isRestoreRestartBeEnabled = (editAccountNameOption.GetIntValue() == 1);
                    }

                    var successfulUpdate = ErrorReporter.UpdateAccountName(myOwner, isRestoreRestartBeEnabled, true);

                    return successfulUpdate ? ExitCodeAccepted : ExitCodeFailed;
                }
                catch (Exception e)
                {
                    ErrorLogger.Error(StringTable.EditServiceAccountFailed(), e);

                    if (mainWindowOption.IsEnabled() && mainWindowOption.HasValue())
                    {
                        MessageBox.Show(Control.FromHandle(myOwner.Handle), e.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK);
                    }
                    return ExitCodeFailed;
                }
            }

            // A stored master password must be confirmed. Any dialog result other than OK exits
            // with ExitCodeFailed, which is Int32.MinValue.
            if (!String.IsNullOrEmpty(AppOptionsStore.GetOptions().MasterPassword))
            {
                AskMasterPassword dlgAskMasterPassword = new AskMasterPassword(AppOptionsStore.GetOptions().MasterPassword);
                if (dlgAskMasterPassword.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return ExitCodeFailed;
                }
            }

            // Expiry is compared against local time, and an expired trial exits with
            // ExitCodeFailed.
            if (DateTime.Now > FeatureFlags.GetExpirationDate())
            {
                System.Windows.Forms.MessageBox.Show(String.Format(StringTable.TrialExpired()), EngineSettings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return ExitCodeFailed;
            }

            // Without a license, the VLicensing path reads the license file first. Any failure
            // there exits with 1.
            if (!LicenseGate<LicensedProduct>.HasLicense())
            {
                Form form = null;

                if (TorbeRo.Backup.Product.Resources.VLicensing)
                {
                    try
                    {
                        LicenseManager3.ReadLicenseByFileName();
                    }
                    catch (WrongProductException ex)
                    {
                        ErrorLogger.Warning(ex.Message);
                        System.Windows.Forms.MessageBox.Show(ex.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return 1;
                    }
                    catch (LicenseException ex)
                    {
                        ErrorLogger.Warning(ex.Message);
                        System.Windows.Forms.MessageBox.Show(ex.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return 1;
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.Error(ex);
                        System.Windows.Forms.MessageBox.Show(ex.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return 1;
                    }

                    try
                    {
                        // Reading the license from the registry is softer. NoLicenseException is
                        // only logged, and a LicenseException is shown but startup continues to
                        // the file dialog. Other errors exit with 1.
                        LicenseManager3.ReadOnlyLicenseFromRegistry();
                    }
                    catch (NoLicenseException ex)
                    {
                        ErrorLogger.Warning(ex.Message);
                    }
                    catch (LicenseException ex)
                    {
                        ErrorLogger.Warning(ex.Message);
                        System.Windows.Forms.MessageBox.Show(ex.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception ex)
                    {
                        ErrorLogger.Error(ex);
                        System.Windows.Forms.MessageBox.Show(ex.Message, ErrorReporter.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return 1;
                    }

                    form = new SpecifyLicenseFileDialog();
                }
                else
                {
                    form = new UnregisteredForm();
                }

                // The UI thread exception handler is attached before each Application.Run (once:
                // a later Run detaches it first), so failures inside the form are reported by the
                // details dialog.
                Application.ThreadException += OnApplicationThreadException;

                // The license form runs its own message loop. Closing it with any result other
                // than OK ends the program with 0.
                Application.Run(form);
                if (form.DialogResult != DialogResult.OK)
                {
                    ErrorLogger.Write(StringTable.ClosingConsole());
                    return 0;
                }

                // After OK, the program exits with 0 only when all four conditions hold: still
                // unlicensed, strict licensing, SaveOptions returns false, and a state other than
                // None. For example, with state None it continues even if saving fails.
                if (!LicenseGate<LicensedProduct>.HasLicense() && FeatureFlags.IsStrictLicense() && !LicenseManager2.SaveOptions()
                    && LicenseGate<LicensedProduct>.GetState() != LicenseState.None)
                {
                    ErrorLogger.Write(StringTable.ClosingConsole());
                    return 0;
                }
            }

            // With no arguments, the program opens the console when the product allows it, and
            // otherwise shows a message box whose closing ends the process.
            if (args == null || args.Length < 1)
            {
                if (TorbeRo.Backup.Product.Resources.AllowConsole)
                {
                    ShowConsoleMode();
                }
                else
                {
                    // Only to exit completely when the Message Box form will be closed
                    ConsoleIsNotAllowedMessageBox consoleIsNotAllowedMessageBox = new ConsoleIsNotAllowedMessageBox();
                    Application.ThreadException -= OnApplicationThreadException;
                    Application.ThreadException += OnApplicationThreadException;
                    Application.Run(consoleIsNotAllowedMessageBox);
                }
                return 0;
            }

            CreateBackupPlan createBackupPlan = new CreateBackupPlan();
            // A call with exactly two arguments whose first is "/inputFile" (case-sensitive) reads
            // the parameters from that Unicode file and deletes it. For example, "/inputFile
            // p.tmp" reads p.tmp. Any other shape, including "/InputFile p.tmp", is passed to the
            // form as is.
            if (args.Length == 2 && args[0].Equals("/inputFile"))
            {
                string tempFile = args[1];
                createBackupPlan.InputParameters = ParameterFileHelper.ReadParameters(tempFile, Encoding.Unicode);
                ParameterFileHelper.DeleteFile(tempFile);
            }
            else
            {
                createBackupPlan.InputParameters = args;
            }
            Application.ThreadException -= OnApplicationThreadException;
            Application.ThreadException += OnApplicationThreadException;

            // The plan-creation form's result is not turned into an exit code; the method returns
            // 0 after it closes.
            Application.Run(createBackupPlan);
        }
        catch (System.Net.WebException ex)
        {
            ErrorLogger.Critical("Console application error:", ex);
            MessageBoxWithProxy.Show(ex.Message);
        }
        catch (Exception ex)
        {
            ErrorLogger.Critical("Console application error:", ex);
            System.Windows.Forms.MessageBox.Show(ex.Message, EngineSettings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // Counters are logged only when the setting equals "Y" exactly, one line per host with
            // its attempt and success counts.
            if (EngineSettings.Instance.LogRequestCountersOnExit == "Y")
            {
                var dictionary = RequestCounters.GetInstance().GetCounters();

                foreach (var pair in dictionary)
                {
                    ErrorLogger.WriteLine("RequestCount: Host[{0}] Attempts[{1}] Success[{2}]", pair.Key, pair.Value.Attempts, pair.Value.Success);
                }
            }

            // This runs on every exit path, including the early returns inside the try block.
            SessionTracker.GetInstance().Complete();
        }
        // Reached after the final form closes or after a caught exception, so those cases both
        // exit with 0.
        return 0;
    }


    /// <summary>
    /// The AppDomain handler logs Exception objects as critical and shows their details. A
    /// non-Exception object is only logged as a warning. Failures of the dialog are swallowed so
    /// that the handler itself never throws.
    /// </summary>
    private static void OnApplicationThreadException(object sender, System.UnhandledExceptionEventArgs e)
    {
        if (e.ExceptionObject is Exception)
        {
            ErrorLogger.Critical(StringTable.UnhandledException(), (Exception)e.ExceptionObject);

            try
            {
                AdvancedExceptionDetails advForm = new AdvancedExceptionDetails((Exception)e.ExceptionObject);
                advForm.ShowDialog();
            }
            catch (Exception)
            {
            }
        }
        else
        {
            ErrorLogger.Warning(StringTable.UnhandledNonException(), e.ExceptionObject);
        }
    }

    /// <summary>
    /// The UI-thread handler does the same for ThreadException, logging the exception and showing
    /// details while swallowing any dialog failure.
    /// </summary>
    private static void OnApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
    {
        ErrorLogger.Critical(StringTable.ThreadException(), e.Exception);

        try
        {
            AdvancedExceptionDetails advForm = new AdvancedExceptionDetails(e.Exception);
            advForm.ShowDialog();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Posts a Started monitoring event and, when rescheduling is allowed and the options are not
    /// remotely managed, reschedules plans and verifies policies. It then runs the console form,
    /// which blocks until the form closes.
    /// </summary>
    private static void ShowConsoleMode()
    {
        PlanManager.NotifyEvent(new MonitoringEventsInformation(StringTable.Started(), CallBackEventTypes.DoNothing, true));
        if (FeatureFlags.CanReschedulePlans() && !AppOptionsStore.IsRemoteManaged())
        {
            ErrorReporter.RescheduleBackupPlans(null, null);
            PlanManager.VerifyPolicies();
        }

        TorbeRo.Backup.Console.ConsoleForm consoleForm = new TorbeRo.Backup.Console.ConsoleForm();

        Application.ThreadException -= OnApplicationThreadException;
        Application.ThreadException += OnApplicationThreadException;

        Application.Run(consoleForm);
    }

    /// <summary>
    /// Copy all product settings onto the new location
    /// </summary>
    private static void ImportUserData(DirectoryInfo userDataFolder, DirectoryInfo commonDataFolder, bool isDefaultImport)
    {
        // Copies recursively. isDefaultImport is true only at the top call, so the license file,
        // the options file and the VSS temp folder are skipped only at the top level; same-named
        // entries deeper down are copied.
        if (!DirectoryUtil.Exists(commonDataFolder.FullName))
        {
            DirectoryUtil.Create(commonDataFolder.FullName);
        }

        foreach (FileInfo fileInfo in userDataFolder.GetFiles())
        {
            // This reads as: skip the file only when it is the license or options file during a
            // default import. Names are compared ignoring case.
            if (!fileInfo.Name.Equals(StringTable.LicenseFileName(), StringComparison.InvariantCultureIgnoreCase) || !isDefaultImport)
            {
                if (!fileInfo.Name.Equals(StringTable.OptionsFileName(), StringComparison.InvariantCultureIgnoreCase) || !isDefaultImport)
                {
                    ErrorLogger.Write(string.Format(StringTable.ImportingFile(), commonDataFolder.FullName, fileInfo.Name));
                    // Existing files at the target are overwritten.
                    fileInfo.CopyTo(PathUtil2.Combine(commonDataFolder.ToString(), fileInfo.Name), true);
                }
            }
        }

        foreach (DirectoryInfo directoryInfo in userDataFolder.GetDirectories())
        {
            // The target subfolder is created before the skip check, so a skipped VSS temp folder
            // still appears empty at the target.
            DirectoryInfo commonSubFolder = commonDataFolder.CreateSubdirectory(directoryInfo.Name);
            if (!commonSubFolder.Name.Equals(StringTable.VssTempFolderName(), StringComparison.InvariantCultureIgnoreCase) || !isDefaultImport)//check if temp folder is created need be skipped
            {
                ImportUserData(directoryInfo, commonSubFolder, false);
            }
        }
    }
    #endregion static mehtods

    #region static member vars
    public const string MainWindowSwitch = "/mainwindow";
    public const string RemoveDiskDriverSwitch = "/removediskdriver";
    public const string InstallDiskDriverSwitch = "/installdiskdriver";
    public const string ReleaseLicenseSwitch = "/releaselicense";
    public const string StopServiceSwitch = "/stopservice";
    public const string StartServiceSwitch = "/startservice";
    public const string RestartServiceSwitch = "/restartservice";
    public const string ServiceAccountSwitch = "/serviceaccount";
    public const string EditAccountNameSwitch = "/editaccountname";
    public const string CreateEventSourceSwitch = "/createeventsource";
    /// <summary>
    /// Main returns these codes from the switch tasks. ExitCodeFailed is a static field, not a
    /// constant, so it can be reassigned at run time.
    /// </summary>
    public const int ExitCodeCompleted = 1000;
    public const int ExitCodeAccepted = 2000;
    public static int ExitCodeFailed = Int32.MinValue;
    #endregion static member vars
}
