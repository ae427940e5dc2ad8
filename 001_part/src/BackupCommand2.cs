/*
 * Runs a backup from the command line. It parses the account, directory and bucket options,
 * resolves and checks the account's connection, and looks up each requested directory and bucket
 * through a Session. It then walks those nodes with a queue and groups the files it finds by each
 * node's owner. Finally it runs one BackupJob per owner, one after another, and prints progress
 * through OnProgress.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;

public class BackupCommand2 : ConsoleOutput
{
    /// <summary>
    /// Returns only the top-level command option with its name and description; this option has no
    /// aliases.
    /// </summary>
    public static CommandOption BuildBackupOption()
    {
        CommandOption option = new CommandOption(AppStrings.Messages.BackupCommandName(), AppStrings.Messages.BackupCommandDescription());
        return option;
    }

    public static void Execute(string[] args)
    {
        CommandParser cl = new CommandParser();
        cl.Name = AppStrings.Messages.BackupHelp();
        CommandOption accountName = new CommandOption(AppStrings.Messages.AccountParam(), AppStrings.Messages.AccountDescription());
        accountName.Alias.Add(AppStrings.Messages.AccountAlias());
        cl.Add(accountName);
        CommandOption directories = new CommandOption(AppStrings.Messages.DirectoryParam(), AppStrings.Messages.DirectoryDescription());
        directories.Alias.Add(AppStrings.Messages.DirectoryAlias());
        cl.Add(directories);
        CommandOption buckets = new CommandOption(AppStrings.Messages.TargetNameParam(), AppStrings.Messages.BucketDescription());
        buckets.Alias.Add(AppStrings.Messages.BucketAlias());
        cl.Add(buckets);
        cl.Add(ConsoleOutput.CreateOutputOption());
        CommandOption showHelp = new CommandOption(AppStrings.Messages.HelpParam(), AppStrings.Messages.BackupHelpDescription());
        showHelp.Alias.Add(AppStrings.Messages.QuestionAlias());
        showHelp.Alias.Add(AppStrings.Messages.HelpAlias());
        showHelp.Alias.Add(AppStrings.Messages.QAlias());
        showHelp.Alias.Add(AppStrings.Messages.HAlias());
        cl.Add(showHelp);
        cl.Parse(args);

        // Help is checked after Parse, so an empty argument list or any help alias prints usage
        // and nothing else runs.
        if (args.Length == 0 || showHelp.IsValid())
        {
            Console.Write(cl.GetHelp());
            return;
        }

        // The shared proxy setting is applied before any connection is resolved or contacted.
        EngineSettings.Instance.Proxer.SetCommonProxy();
        BaseConnection connection = ConnectionResolver.FindConnectionByName(accountName);
        // A null result ends the command without further output from this method.
        if (connection == null)
        {
            return;
        }

        Session session = new Session(connection, true, false);
        try
        {
            // A false result prints nothing and the command continues; only an exception aborts it
            // here.
            if (((IValidator)session).GetTarget().IsValid())
            {
                ConsoleOutput.WriteLine(AppStrings.Messages.ConnectionVerified());
            }
        }
        catch (Exception ex)
        {
            ConsoleOutput2.WriteError(AppStrings.Messages.ErrorFormat(), new string[] { ex.Message });
            return;
        }

        List<BackupNode> nodes = new List<BackupNode>();
        // Unknown directories are reported with WriteMessage and skipped, while unknown buckets
        // below are reported with WriteError. Either way the remaining paths are still processed.
        if (directories.IsValid())
        {
            foreach (string path in directories.Values)
            {
                DirectoryNode directory = session.FindDirectory(path);
                if (directory != null)
                {
                    nodes.Add(directory);
                    ConsoleOutput.WriteLine(AppStrings.Messages.DirectoryAdded(), new object[] { path });
                }
                else
                {
                    ConsoleOutput2.WriteMessage(AppStrings.Messages.DirectoryNotFound(), new string[] { path });
                }
            }
        }

        if (buckets.IsValid())
        {
            foreach (string name in buckets.Values)
            {
                Bucket found = session.FindBucket(name);
                if (found != null)
                {
                    nodes.Add(found);
                    ConsoleOutput.WriteLine(AppStrings.Messages.BucketAdded(), new object[] { name });
                }
                else
                {
                    ConsoleOutput2.WriteError(AppStrings.Messages.BucketNotFound(), new string[] { name });
                }
            }
        }

        // The queue starts with the selected nodes, and each bucket enqueues its child buckets, so
        // nested buckets are visited breadth-first. A bucket's directories only add their own
        // GetFiles and are not walked further here.
        Queue<BackupNode> pending = new Queue<BackupNode>(nodes);
        Dictionary<IValidator, List<FileEntry>> filesByOwner = new Dictionary<IValidator, List<FileEntry>>();
        while (pending.Count > 0)
        {
            BackupNode node = pending.Dequeue();
            // An owner entry is created for every dequeued node, even one that adds no files, so
            // that owner still gets a job later with an empty list.
            if (!filesByOwner.ContainsKey(node.GetOwner()))
            {
                filesByOwner.Add(node.GetOwner(), new List<FileEntry>());
            }

            // A remote bucket is expanded, if it is not expanded yet, before its directories and
            // child buckets are read. Local buckets are not expanded here.
            if (node is Bucket && !node.GetOwner().IsLocal() && !((Bucket)node).IsExpanded())
            {
                ((Bucket)node).Expand();
            }

            if (node is FileEntry)
            {
                filesByOwner[node.GetOwner()].Add((FileEntry)node);
            }
            else if (node is DirectoryNode)
            {
                if (((DirectoryNode)node).GetFiles().Count > 0)
                {
                    filesByOwner[node.GetOwner()].AddRange(((DirectoryNode)node).GetFiles());
                }
                else
                {
                    // An empty directory is only logged and adds no files, but its owner's entry
                    // remains.
                    Log.ErrorFormat4(AppStrings.Messages.DirectoryIsEmpty(), node.GetPath());
                }
            }
            else if (node is Bucket)
            {
                foreach (DirectoryNode child in ((Bucket)node).GetDirectories())
                {
                    filesByOwner[node.GetOwner()].AddRange(child.GetFiles());
                }
                foreach (Bucket child in ((Bucket)node).GetBuckets())
                {
                    pending.Enqueue(child);
                }
            }
        }

        if (filesByOwner.Count > 0)
        {
            // The foreach casts each IValidator key to Session. Jobs run one at a time, each
            // polled every 500 ms on this thread, and the using disposes each job after its
            // polling loop ends.
            foreach (Session owner in filesByOwner.Keys)
            {
                using (BackupJob job = new BackupJob(owner))
                {
                    job.AddProgressHandler(new EventHandler<ProgressEventArgs>(OnProgress));
                    job.Start(((IValidator)owner).GetTarget(), filesByOwner[owner]);
                    while (job.IsRunning())
                    {
                        Thread.Sleep(500);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prints the name of the entry carried by each progress event.
    /// </summary>
    private static void OnProgress(object sender, ProgressEventArgs e)
    {
        ConsoleOutput.WriteLine(AppStrings.Messages.BackupProgress(), new object[] { e.GetEntry().GetName() });
    }

    public BackupCommand2()
    {
    }
}
