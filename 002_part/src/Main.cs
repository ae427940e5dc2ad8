/*
 * Runs one stored plan from the command line and turns the outcome into a process exit code: 0
 * when the engine reports success, 1 otherwise. BackupCommandRunner.Run removes the mode switches,
 * takes the first remaining argument as the plan ID and an optional second one as the settings
 * folder, and loads settings and logging. It then installs crash handlers, reads the plan, refuses
 * to start if the plan is already running or unlicensed, and picks an engine by the plan's runtime
 * type. The crash handlers share the backup field with Run, so they can interrupt the engine while
 * it runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TorbeRo.Backup.BackupService;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.Exchange;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Engine.Status.Monitoring;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Base;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Reflection;

internal class Program
{
    /// <summary>
    /// Entry point.
    /// </summary>
    /// <param name="args"></param>
    public static int Main(string[] args)
    {
        try
        {
            // Run catches exceptions from its own body, so this handler only sees exceptions
            // raised from Run's catch or finally blocks, such as a failing Dispose.
            return new BackupCommandRunner().Run(args) ? 0 : 1;
        }
        catch (Exception ex)
        {

            // The message lists the raw arguments, the exception type and message, and the stack
            // trace. It is the same text Run writes for its own failures.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("MainPlanRunner. Execution error for arguments {0}", String.Join(" ", args));
            sb.AppendLine();
            sb.AppendFormat("Exception type: {0}; message: {1}", ex.GetType().ToString(), ex.Message);
            sb.AppendLine();
            sb.AppendFormat("Stacktrace: {0}", ex.StackTrace);
            sb.AppendLine();

            // The fixed source "GarneVio" is used here because settings may not be loaded yet.
            // If this write throws, the exception escapes Main.
            EventLog.WriteEntry("GarneVio", sb.ToString(), EventLogEntryType.Error);
            
            return 1;
        }
    }
}

/// <summary>
/// Parses the command line, builds the engine for one plan and runs it. One instance serves one
/// run.
/// </summary>
internal class BackupCommandRunner
{
    /// <summary>
    /// The engine chosen for the plan. It stays null until dispatch succeeds, which is why the
    /// exception handlers and the finally block check it for null.
    /// </summary>
    private PlanRunner backup;
    /// <summary>
    /// The plan read from settings by the ID argument. Its runtime type decides which engine class
    /// is constructed.
    /// </summary>
    private BasePlan plan;

    /// <summary>
    /// This method really executes backup logic
    /// </summary>
    /// <param name="args"></param>
    public bool Run(string[] args)
    {
        try
        {
            #region Parse command line paramaters

            bool runFullBackup = false;
            BackupType runType = BackupType.Increment;
            bool restartFailedRun = false;
            // Switches are searched in a copy so they can be removed, leaving only positional
            // arguments. List.Remove drops only the first occurrence of each switch.
            var parameters = new List<String>(args);

            if (parameters.Contains(BasePlan.FullParameterSwitch)) //Bug 4086
            {
                parameters.Remove(BasePlan.FullParameterSwitch);
                runFullBackup = true;
            }

            if (parameters.Contains(BasePlan.RestartFailedSwitch)) //Bug 4086
            {
                parameters.Remove(BasePlan.RestartFailedSwitch);
                restartFailedRun = true;
            }

            if (parameters.Contains(BasePlan.DiffBackupSwitch))
            {
                parameters.Remove(BasePlan.DiffBackupSwitch);
                runType = BackupType.Diff;
            }

            // This check comes after the diff switch, so when both switches are given the run type
            // ends up as Tlog.
            if (parameters.Contains(BasePlan.TLogBackupSwitch))
            {
                parameters.Remove(BasePlan.TLogBackupSwitch);
                runType = BackupType.Tlog;
            }

            // Once every switch is removed, no plan ID is left. The run stops before settings are
            // loaded.
            if (parameters.Count == 0)
            {
                Log2.LogFatalError("Switch for backup plan ID was not provided while running BackupPlanRunner.exe");
                Console.WriteLine("Switch for backup plan ID was not provided{0}Exiting BackupPlanRunner.exe", Environment.NewLine);

                return false;
            } 
            #endregion 
         
            Loader.Load();

            // An optional second positional argument overrides the settings folder. It must be
            // applied before the settings instance and the stub folder are used below.
            if (parameters.Count > 1) 
                EngineSettings.DefaultSettingsFolder = parameters[1];
            TorbeRo.Stubs.StandInSettings.UseSettingsFolder(EngineSettings.DefaultSettingsFolder);

            // Logging starts on the scheduler log file. Once the plan is known, the file name is
            // switched to the plan's own log.
            TordaFenLogger.InMemoryEventListSize = EngineSettings.Instance.LogInMemoryEventListSize;
            TordaFenLogger.LogFileName = EngineSettings.TaskSchedulerLogFileName;

            EngineSettings.UIInitWaitNoMoreRequired();

            // The handlers are installed before the plan is read. Later crashes on any thread are
            // logged and, once the engine exists, interrupt it.
            AppDomain.CurrentDomain.UnhandledException += (en, e) => UnhandledExceptionSeen(en, e);
            Application.ThreadException += (sender, e) => ThreadExceptionSeen(sender, e);
            CommonTools.SetAppThreadExceptionHandler(new ThreadExceptionEventHandler(ThreadExceptionSeen));

            // The first remaining argument is the plan ID, whatever its position among the
            // switches.
            this.plan = LicenseLimits.ReadPlanByID(parameters[0]);

            PlanFlagStore.Set(new MonitoringEventsInformation(String.Format("{0}_MAIN", this.plan.ID), CallBackEventTypes.DoNotShow, true));

            TordaFenLogger.LogFileName = LicenseLimits.GetLogIDbyID(this.plan);

            TordaFenLogger.LoggingLevel = EngineSettings.Instance.LoggingLevel;
            
            Log2.ExecutionDump("STARTING MAINPLANRUNNER");
            Log2.ExecutionDump("ENGINE_VERSION {0} {1}", EngineSettings.ProductName, System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion);

            // The forced full run applies only to plans derived from BaseBackupPlan. Other plan
            // types only get the log message.
            if (runFullBackup)
            {
                if (this.plan is BaseBackupPlan)
                    ((BaseBackupPlan) this.plan).RuntimeForceFullBackup = true;

                Log2.DbgDumpToInfo("Doing a Full backup run, and marking existing files to be backed up again. (old version file(s) will be kept)");
            }

            // A second instance of the same plan is refused. The finally block still runs, but
            // there is no engine to dispose.
            if (LockManager.IsPlanRunning(this.plan.GetPlanIsRunningMutexPath()))
            {
                Log2.LogError("Cannot run the backup plan, since there is already an instance of backup plan running");
                return false;
            }

            PlanRunner.SetPlanFlag(this.plan);

            // An unlicensed plan throws here. The catch below turns that into a logged failure and
            // a false result.
            if ( !LicenseLimits.IsLicensed(this.plan) )
                throw new NotImplementedException("License");


            // The checks run in order and the first matching type wins. A plan class that derives
            // from a type checked earlier takes that earlier branch.
            if (this.plan is BaseGarneVioPlan)
            {
                this.backup = new CloudRestoreEngine((BaseGarneVioPlan)this.plan);
            }
            else if (this.plan is BackupVirtualMachinesESXiPlan)
            {
                this.backup = new BackupVirtualMachinesESXi((BackupVirtualMachinesESXiPlan)this.plan);
            }
            else if (this.plan is BackupVirtualMachinesHyperVPlan)
            {
                this.backup = new BackupVirtualMachinesHyperV((BackupVirtualMachinesHyperVPlan)this.plan);
            }
            else if (this.plan is TorbeRo.Backup.Engine.Plan.Plan)
            {
                this.backup = new InstantBackupTask((TorbeRo.Backup.Engine.Plan.Plan)this.plan); 
            }
            else if (this.plan is BackupDatabasePlan)
            {
                // Only the SQL Server task receives the diff or transaction-log run type. The
                // other engines never see those switches.
                this.backup = new SqlServerBackupTask((BackupDatabasePlan)this.plan);
                ((SqlServerBackupTask)this.backup).CurrentBackupType = runType;
            } 
            else if (this.plan is BackupPostgreSQLPlan)
            {
                this.backup = new PostgreSQLBackupTask((BackupPostgreSQLPlan)this.plan);
            }
            else if ( this.plan is RestorePlan )
            {
                this.backup = new RestoreTask((RestorePlan) this.plan);
            }
            else if (this.plan is BackupExchangePlan)
            {
                this.backup = new ExchangeBackupEngine((BackupExchangePlan)this.plan);
            }
            else if (this.plan is BackupSystemImagePlan)
            {
                this.backup = new BackupSystemImage((BackupSystemImagePlan)this.plan);
            }
            else if (this.plan is RestoreDatabaseFilesPlan || this.plan is RestoreDatabasePlan)
            {
                this.backup = new RestoreDatabase((IRestoreDatabasePlan)this.plan);
            }
            else if (this.plan is TorbeRo.Backup.Engine.Plan.VM.RestoreVirtualMachinesESXiPlan)
            {
                this.backup = new RestoreVirtualMachinesESXi((TorbeRo.Backup.Engine.Plan.VM.RestoreVirtualMachinesESXiPlan)this.plan);
            }else {
                // An unrecognised plan type throws and ends up in the catch below as a failed run.
                throw new NotImplementedException();
            }

            // The restart flag is handed to the engine. RestoreTask reads it back through
            // GetFinalized and then restores only the items reported as failed downloads.
            this.backup.SetFinalized(restartFailedRun);

            bool retValue = this.backup.Run2();

            return retValue;

        }
        catch (Exception ex)
        {

            // Writing to the event log can fail. That failure is swallowed so the console message
            // and the fatal log entry below still happen.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("MainPlanRunner. Execution error for arguments {0}", String.Join(" ", args));
                sb.AppendLine();
                sb.AppendFormat("Exception type: {0}; message: {1}", ex.GetType().ToString(), ex.Message);
                sb.AppendLine();
                sb.AppendFormat("Stacktrace: {0}", ex.StackTrace);
                sb.AppendLine();

                EventLog.WriteEntry("GarneVio", sb.ToString(), EventLogEntryType.Error);
            }
            catch
            {
            }

            Console.WriteLine("ERRORS, please see log{0}", Environment.NewLine);
            Log2.LogFatalError("Scanning and archiving failed", ex);

            return false;
        }
        finally
        {
            // Once created, the engine is disposed on every path, including failures after
            // dispatch.
            if ( null != backup ) {
				backup.Dispose();	
            }

            MemoryManager.GetInstance().DeleteMessageWindow();
        }
    }

    /// <summary>
    /// If exception is not catched, we record it to the log
    /// and interrupt the running plan
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UnhandledExceptionSeen(Object sender, UnhandledExceptionEventArgs e)
    {
		// ExceptionObject is not always an Exception, so the non-Exception case is logged
		// separately with the raw object and the terminating flag.
		if ( e.ExceptionObject is Exception ) {
            Log2.LogFatalError(String.Format("Catched unhandled exceptions. Terminating execution: {0}", e.IsTerminating), 
				(Exception)e.ExceptionObject);
		} else {
			Log2.LogFatalError("DEBUG:Catched UNKNOWN unhandled exception", e.ExceptionObject, e.IsTerminating);				
		}
        

        if (this.backup != null)
        {
            this.backup.Interrupt(EngineInterruptedReason.FatalError);
        }
    }

    /// <summary>
    /// Catched exceptions during run. If this happens, the error is logged
    /// and the running plan is interrupted
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ThreadExceptionSeen(Object sender, ThreadExceptionEventArgs e)
    {
        // Handled the same way as UnhandledExceptionSeen: log the error, then interrupt the engine
        // with FatalError if one exists.
        Log2.LogFatalError("Catched unhandled exceptions, execution aborted", e.Exception);

        if (this.backup != null)
        {
            this.backup.Interrupt(EngineInterruptedReason.FatalError);
        }
    }
}
