using System.Collections.Generic;
using System;
using System.IO;
using System.Xml.Serialization;
using TorbeRo.Backup.Engine;

/// <summary>
/// The console's options, kept in the settings folder (appoptions.xml).
/// </summary>
public static class AppOptionsStore
{
    private static AppOptions options;
    private static string loadedFrom;

    public static string GetOptionsFilePath()
    {
        return Path.Combine(EngineSettings.DefaultSettingsFolder, "appoptions.xml");
    }

    public static AppOptions GetOptions()
    {
        if (options == null || loadedFrom != GetOptionsFilePath())
        {
            loadedFrom = GetOptionsFilePath();
            options = new AppOptions();
            if (File.Exists(loadedFrom))
            {
                using (FileStream stream = File.OpenRead(loadedFrom))
                    options = (AppOptions)new XmlSerializer(typeof(AppOptions)).Deserialize(stream);
            }
        }
        return options;
    }

    public static AppOptions GetSettings() { return GetOptions(); }

    public static void SaveOptions()
    {
        AppOptions current = GetOptions();
        Directory.CreateDirectory(EngineSettings.DefaultSettingsFolder);
        string file = GetOptionsFilePath(), written = file + "." + Guid.NewGuid().ToString("N");
        using (FileStream stream = File.Create(written))
            new XmlSerializer(typeof(AppOptions)).Serialize(stream, current);
        // Put in place whole: every start saves the connection options, and a console starting beside this one must
        // not read a half-written file.
        if (File.Exists(file))
            File.Replace(written, file, null);
        else
            File.Move(written, file);
    }

    // The console's start and its connection to the backup service.
    public static void EnsureLoaded()
    {
        GetOptions();
    }

    public static bool IsRemoteManaged()
    {
        return GetOptions().RemoteManaged;
    }

    public static ConnectionOptions GetConnectionOptions()
    {
        return GetOptions().Connection;
    }

    public static void SaveConnectionOptions()
    {
        SaveOptions();
    }

    // The wizards' names: the options, saving them.
    public static AppOptions Options { get { return GetOptions(); } }
    public static AppOptions GetInstance() { return GetOptions(); }
    public static void Save() { SaveOptions(); }

    // Archive to Glacier.
    public static AppOptions Instance { get { return GetOptions(); } }
}

public class AppOptions
{
    public bool ShowConfirmationMessage { get; set; } = true;
    public Guid DefaultStorageAccount { get; set; }

    // The console's start: the master password asked for first, remote management, the backup service.
    public string MasterPassword { get; set; }
    public bool RemoteManaged { get; set; }
    public ConnectionOptions Connection { get; set; } = new ConnectionOptions();

    // The VMware host and SQL instance pages: the last server and the logins whose passwords are remembered.
    public string LastSelectedVMwareHostName { get; set; }
    public string LastSelectedSqlInstance { get; set; }
    public string DefaultRestorePath { get; set; }
    public List<LoginPassword> Logins { get; set; } = new List<LoginPassword>();

    public void RememberLoginPassword(string login, string password)
    {
        RemoveLoginPassword(login);
        Logins.Add(new LoginPassword { Login = login, Password = password });
    }

    public void RemoveLoginPassword(string login)
    {
        Logins.RemoveAll(l => l.Login == login);
    }

    /// <summary>
    /// The days after which a folder's files move to Glacier when no other number is set.
    /// </summary>
    public int DefaultTransitionDays { get; set; } = 30;
}
