namespace TorbeRo.Backup.Engine.Status.Monitoring
{
	/// <summary>
	/// What a monitoring event asks the user interface to do. DoNothing is another name for
	/// DoNotShow.
	/// </summary>
	public enum CallBackEventTypes
	{
		DoNotShow = 0,
		DoNothing = 0
	}
}
