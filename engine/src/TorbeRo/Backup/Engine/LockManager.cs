using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace TorbeRo.Backup.Engine
{
	/// <summary>
	/// The plan runner's locks. One run per plan: a lock file in the settings folder's Locks folder,
	/// held (FileStream.Lock) by the running process until it exits; named mutexes are not shared
	/// between processes under Mono. The plan lock of a run (held while the run is paused; its
	/// workers wait on it) is a mutex inside the runner's process.
	/// </summary>
	public static class LockManager
	{
		private static readonly Dictionary<string, FileStream> runLocks = new Dictionary<string, FileStream>();
		private static readonly Dictionary<string, Mutex> planLocks = new Dictionary<string, Mutex>();

		/// <summary>
		/// True when another run holds the lock of this name; otherwise this process takes the lock
		/// and keeps it until it exits.
		/// </summary>
		public static bool IsPlanRunning(string mutexPath)
		{
			lock (runLocks)
			{
				if (runLocks.ContainsKey(mutexPath))
				{
					return true;
				}

				string folder = Path.Combine(EngineSettings.DefaultSettingsFolder, "Locks");
				Directory.CreateDirectory(folder);
				string name = mutexPath;
				foreach (char c in Path.GetInvalidFileNameChars())
				{
					name = name.Replace(c, '_');
				}

				FileStream stream = new FileStream(Path.Combine(folder, name + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				try
				{
					stream.Lock(0, 1);
				}
				catch (IOException)
				{
					stream.Dispose();
					return true;
				}
				runLocks[mutexPath] = stream;
				return false;
			}
		}

		/// <summary>
		/// The plan lock of this name (created on first use).
		/// </summary>
		public static Mutex GetPlanLock(string name)
		{
			lock (planLocks)
			{
				Mutex mutex;
				if (!planLocks.TryGetValue(name, out mutex))
				{
					mutex = new Mutex(false);
					planLocks[name] = mutex;
				}
				return mutex;
			}
		}

		/// <summary>
		/// Takes the plan lock, waiting while another thread holds it.
		/// </summary>
		public static void TakePlanLock(string name)
		{
			GetPlanLock(name).WaitOne();
		}

		/// <summary>
		/// Releases the plan lock this thread holds.
		/// </summary>
		public static void ReleasePlanLock(string name)
		{
			GetPlanLock(name).ReleaseMutex();
		}
	}
}
