namespace TorbeRo.Backup.Engine.Status.Monitoring
{
	/// <summary>
	/// Names a process that watches plan flags (the runner: "&lt;planId&gt;_MAIN"), with what its
	/// events ask of the user interface.
	/// </summary>
	public class MonitoringEventsInformation
	{
		public MonitoringEventsInformation(string name, CallBackEventTypes eventType, bool active)
		{
			Name = name;
			EventType = eventType;
			Active = active;
		}

		public string Name { get; private set; }

		public CallBackEventTypes EventType { get; private set; }

		public bool Active { get; private set; }
	}
}
