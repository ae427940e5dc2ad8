using System;

namespace TorbeRo.Backup.Engine
{
	/// <summary>
	/// A plan flag that changed; null when the flag file could not be read.
	/// </summary>
	public class PlanFlagArgs : EventArgs
	{
		private readonly PlanFlag flag;

		public PlanFlagArgs(PlanFlag flag)
		{
			this.flag = flag;
		}

		public PlanFlag GetFlag()
		{
			return flag;
		}
	}
}
