using System;

namespace TorbeRo.Backup.Engine
{
	/// <summary>
	/// What is asked of a running plan from outside its runner: pause (Paused), resume (Paused
	/// cleared), stop by schedule or by the user. PlanFolder is the settings folder the flag is meant
	/// for. Kept as a file by PlanFlagStore.
	/// </summary>
	public class PlanFlag
	{
		public PlanFlag(Guid planId)
		{
			PlanID = planId;
			PlanFolder = EngineSettings.DefaultSettingsFolder;
		}

		public Guid PlanID { get; set; }

		public string PlanFolder { get; set; }

		public bool Paused { get; set; }

		public bool InterruptBySchedule { get; set; }

		public bool ForceInterrupt { get; set; }
	}
}
