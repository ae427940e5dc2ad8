/*
 * Implements the list command. ListBackupItems resolves the named account to a connection, opens
 * and validates a Session, looks up each requested directory and bucket, and prints their
 * contents, with PrintEntry formatting each file line. Lookups are gathered into one list first,
 * directories before buckets, so output follows that order rather than the command-line order.
 * Items that cannot be found are reported and skipped, and a connection exception ends the
 * command.
 */
using System;
using System.Collections.Generic;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.WebService;

public static class ListCommand
{
	public static CommandOption CreateListOption()
	{
		CommandOption result = new CommandOption(AppStrings.Messages.ListCommandName(), AppStrings.Messages.ListCommandDescription() + Environment.NewLine);
		return result;
	}

	public static void ListBackupItems(string[] args)
	{
		CommandParser parser = new CommandParser();
		parser.SetUsage(AppStrings.Messages.ListUsage());
		CommandOption account = null;
		account = new CommandOption(AppStrings.Messages.AccountOption(), AppStrings.Messages.AccountOptionDescription());
		account.Aliases().Add(AppStrings.Messages.AccountAlias());
		parser.AddOption(account);
		CommandOption directoryOption = new CommandOption(AppStrings.Messages.DirectoryOption(), AppStrings.Messages.DirectoryOptionDescription());
		directoryOption.Aliases().Add(AppStrings.Messages.DirectoryAlias());
		parser.AddOption(directoryOption);
		CommandOption bucketOption = new CommandOption(AppStrings.Messages.BucketOption(), AppStrings.Messages.BucketOptionDescription());
		bucketOption.Aliases().Add(AppStrings.Messages.BucketAlias());
		parser.AddOption(bucketOption);
		CommandOption helpOption = new CommandOption(AppStrings.Messages.HelpOption(), AppStrings.Messages.ListHelpDescription());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias1());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias2());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias3());
		helpOption.Aliases().Add(AppStrings.Messages.HelpAlias4());
		parser.AddOption(helpOption);
		parser.Parse(args);
		if (args.Length == 0 || helpOption.IsSet())
		{
			Console.Write(parser.GetHelpText());
			return;
		}
		EngineSettings.Instance.Proxer.SetCommonProxy();
		// The account option object itself is passed, not its value, and a null result ends the
		// command without further output here.
		BaseConnection baseConnection = ConnectionResolver.FindConnectionByName(account);
		if (baseConnection == null)
		{
			return;
		}
		Session session = new Session(baseConnection, true, false);
		try
		{
			// The success line appears only when validation passes; an invalid result prints
			// nothing, and listing still continues.
			if (((IValidator)session).Validate().IsValid())
			{
				Console.WriteLine(AppStrings.Messages.ConnectionSucceeded());
			}
		}
		catch (Exception ex)
		{
			ConsoleOutput2.WriteError(AppStrings.Messages.ConnectionErrorFormat(), ex.Message);
			return;
		}
		List<BackupNode> list = new List<BackupNode>();
		if (directoryOption.IsSet())
		{
			// Each option can carry several values. A missing directory is written through
			// WriteMessage, which leaves ErrorCount alone, while a missing bucket below goes
			// through WriteError, which increments it.
			foreach (string path in directoryOption.Values)
			{
				DirectoryNode directory = session.FindDirectory(path);
				if (directory != null)
				{
					list.Add(directory);
				}
				else
				{
					ConsoleOutput2.WriteMessage(AppStrings.Messages.DirectoryNotFoundFormat(), path);
				}
			}
		}
		if (bucketOption.IsSet())
		{
			foreach (string name in bucketOption.Values)
			{
				Bucket bucket = session.FindBucket(name);
				if (bucket != null)
				{
					list.Add(bucket);
				}
				else
				{
					ConsoleOutput2.WriteError(AppStrings.Messages.BucketNotFoundFormat(), name);
				}
			}
		}
		foreach (BackupNode node in list)
		{
			if (node is Bucket)
			{
				Bucket currentBucket = (Bucket)node;
				// Content is loaded only when neither the node state nor the bucket reports it as
				// loaded.
				if (!node.GetState().IsLoaded() && !currentBucket.IsContentLoaded())
				{
					currentBucket.LoadContent();
				}
				// A bucket with no sub-buckets and no directories gets a single empty-bucket line;
				// otherwise sub-buckets are printed before directories.
				if (currentBucket.GetDirectories().Length + currentBucket.GetBuckets().Length == 0)
				{
					Console.WriteLine(AppStrings.Messages.EmptyBucketFormat(), currentBucket.GetPath());
				}
				else
				{
					Console.WriteLine(AppStrings.Messages.BucketContentsFormat(), currentBucket.GetPath());
					foreach (Bucket childBucket in (node as Bucket).GetBuckets())
					{
						Console.WriteLine(AppStrings.Messages.SubBucketFormat(), AppStrings.Messages.SubBucketMarker(), childBucket.GetName());
					}
					foreach (DirectoryNode childDirectory in (node as Bucket).GetDirectories())
					{
						PrintEntry(((BackupNode)childDirectory).GetName(), childDirectory.GetEntry());
					}
				}
			}
			else if (node is DirectoryNode)
			{
				Console.WriteLine(AppStrings.Messages.DirectoryContentsFormat(), node.GetPath());
				// A directory with files prints one line per file and continues; an empty one
				// leaves only its header on the console, and the log records that it is empty.
				if (((DirectoryNode)node).GetFiles().Count > 0)
				{
					foreach (FileEntry file in ((DirectoryNode)node).GetFiles())
					{
						PrintEntry(((BackupNode)file).GetName(), file);
					}
					continue;
				}
				Log.ErrorFormat4(AppStrings.Messages.EmptyDirectoryFormat(), node.GetPath());
			}
		}
	}

	/// <summary>
	/// Formats one file line. With a null entry, the date, size and attribute columns stay empty
	/// and only the name is shown.
	/// </summary>
	private static void PrintEntry(string name, FileEntry entry)
	{
		string text = string.Empty;
		string text2 = string.Empty;
		string text3 = string.Empty;
		if (entry != null)
		{
			// The same date is passed twice, so the format can use it in two placeholders.
			text = string.Format(AppStrings.Messages.FileDateTimeFormat(), entry.GetDate(), entry.GetDate());
			// The size column shows the compressed size.
			long num = entry.CompressedSize;
			text2 = num.ToString();
			// The label is unknown if either flag is missing; for example, compressed true and
			// encrypted false yields the compressed label, and both false leave the column empty.
			if (!entry.IsCompressed.HasValue || !entry.IsEncrypted.HasValue)
			{
				text3 = AppStrings.Messages.UnknownAttributes();
			}
			else if (entry.IsCompressed.Value && entry.IsEncrypted.Value)
			{
				text3 = AppStrings.Messages.CompressedAndEncrypted();
			}
			else if (entry.IsCompressed.Value)
			{
				text3 = AppStrings.Messages.Compressed();
			}
			else if (entry.IsEncrypted.Value)
			{
				text3 = AppStrings.Messages.Encrypted();
			}
		}
		Console.WriteLine(AppStrings.Messages.FileLineFormat(), text, text2, name, text3);
	}
}
