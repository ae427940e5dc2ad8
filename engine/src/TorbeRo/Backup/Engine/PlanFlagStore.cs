using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using TorbeRo.Backup.Engine.Status.Monitoring;

namespace TorbeRo.Backup.Engine
{
	/// <summary>
	/// Plan flags kept as files in the settings folder's Flags folder, one per plan
	/// (&lt;planId&gt;.flag), so the console and the tool can pause, resume and stop a runner in
	/// another process. Subscribers are told of every flag file whose content changes; one watcher
	/// thread polls the folder and raises every event.
	/// </summary>
	public static class PlanFlagStore
	{
		private const int PollMilliseconds = 250;

		private static readonly object sync = new object();
		private static readonly Dictionary<string, string> seen = new Dictionary<string, string>();
		private static EventHandler<PlanFlagArgs> changed;
		private static MonitoringEventsInformation monitor;
		private static Thread watcher;

		private static string GetFolder(string settingsFolder)
		{
			return Path.Combine(settingsFolder, "Flags");
		}

		/// <summary>
		/// Names this process as the watcher of the flags and starts watching.
		/// </summary>
		public static void Set(MonitoringEventsInformation info)
		{
			monitor = info;
			StartWatcher();
		}

		/// <summary>
		/// The flag last written for the plan in this settings folder; null when there is none.
		/// </summary>
		public static PlanFlag Get(Guid planId)
		{
			string file = Path.Combine(GetFolder(EngineSettings.DefaultSettingsFolder), planId + ".flag");
			return File.Exists(file) ? Parse(File.ReadAllText(file)) : null;
		}

		/// <summary>
		/// Writes the flag for its plan, replacing the one before.
		/// </summary>
		public static void Save(PlanFlag flag)
		{
			string folder = GetFolder(flag.PlanFolder);
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, flag.PlanID + ".flag");
			string temp = Path.Combine(folder, Guid.NewGuid() + ".tmp");
			File.WriteAllLines(temp, new[]
			{
				flag.PlanID.ToString(), flag.PlanFolder, flag.Paused.ToString(),
				flag.InterruptBySchedule.ToString(), flag.ForceInterrupt.ToString()
			});
			if (File.Exists(file))
			{
				File.Delete(file);
			}
			File.Move(temp, file);
		}

		/// <summary>
		/// Tells the handler of every flag change from now on, beginning with the flags already there.
		/// </summary>
		public static void AddChangedHandler(EventHandler<PlanFlagArgs> handler)
		{
			lock (sync)
			{
				changed += handler;
			}
			StartWatcher();
		}

		private static void StartWatcher()
		{
			lock (sync)
			{
				if (watcher != null)
				{
					return;
				}
				watcher = new Thread(Watch);
				watcher.IsBackground = true;
				watcher.Name = monitor == null ? "PlanFlags" : monitor.Name;
				watcher.Start();
			}
		}

		private static void Watch()
		{
			while (true)
			{
				string folder = GetFolder(EngineSettings.DefaultSettingsFolder);
				string[] files = new string[0];
				try
				{
					files = Directory.GetFiles(folder, "*.flag");
				}
				catch (IOException)
				{
					// No flags folder (yet): nothing to tell.
				}
				foreach (string file in files)
				{
					string content;
					try
					{
						content = File.ReadAllText(file);
					}
					catch (IOException)
					{
						// Being replaced right now: read again on the next round.
						continue;
					}

					string before;
					if (seen.TryGetValue(file, out before) && before == content)
					{
						continue;
					}
					seen[file] = content;

					EventHandler<PlanFlagArgs> handlers;
					lock (sync)
					{
						handlers = changed;
					}
					if (handlers != null)
					{
						handlers(null, new PlanFlagArgs(Parse(content)));
					}
				}
				Thread.Sleep(PollMilliseconds);
			}
		}

		private static PlanFlag Parse(string content)
		{
			string[] lines = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			Guid planId;
			bool paused, bySchedule, force;
			if (lines.Length != 5 || !Guid.TryParse(lines[0], out planId) || !bool.TryParse(lines[2], out paused)
				|| !bool.TryParse(lines[3], out bySchedule) || !bool.TryParse(lines[4], out force))
			{
				return null;
			}
			PlanFlag flag = new PlanFlag(planId);
			flag.PlanFolder = lines[1];
			flag.Paused = paused;
			flag.InterruptBySchedule = bySchedule;
			flag.ForceInterrupt = force;
			return flag;
		}
	}
}
