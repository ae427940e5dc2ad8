// Stands in for the Windows service control manager as the console uses it on the backup service: stop, start
// and restart it, and the account it runs as. The service's state and account, and every request made, are kept
// in Services/BackupService.xml under TorbeRo.Stubs.StandInSettings.DataFolder; a new service runs as LocalSystem.
using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Stubs;

public static class WindowsServiceManager
{
    public class ServiceRecord
    {
        public bool Running = true;
        public string Account = "LocalSystem";
        public List<string> Requests = new List<string>();
    }

    private static string FilePath
    {
        get { return Path.Combine(StandInSettings.Folder("Services"), "BackupService.xml"); }
    }

    public static ServiceRecord GetService()
    {
        return StandInSettings.Load<ServiceRecord>(FilePath) ?? new ServiceRecord();
    }

    /// <summary>Stops the service; like the service controller, refuses when it is not running.</summary>
    public static void StopService(bool wait, object owner)
    {
        Change("stop", false, true);
    }

    /// <summary>Starts the service; like the service controller, refuses when it already runs.</summary>
    public static void StartService(bool wait, object owner)
    {
        Change("start", true, false);
    }

    public static void RestartService(object owner)
    {
        Change("restart", true, null);
    }

    /// <summary>Sets the account the service runs as (it takes effect on the next start).</summary>
    public static void SetAccount(string account, string password)
    {
        ServiceRecord service = GetService();
        service.Account = account;
        service.Requests.Add("account " + account);
        StandInSettings.Save(FilePath, service);
    }

    private static void Change(string request, bool running, bool? mustBeRunning)
    {
        ServiceRecord service = GetService();
        if (mustBeRunning.HasValue && service.Running != mustBeRunning.Value)
        {
            throw new InvalidOperationException(string.Format("Cannot {0} the backup service: it is {1}.", request, service.Running ? "running" : "stopped"));
        }
        service.Running = running;
        service.Requests.Add(request);
        StandInSettings.Save(FilePath, service);
    }
}
