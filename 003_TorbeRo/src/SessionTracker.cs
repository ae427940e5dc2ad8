using System;
using TorbeRo.Base;

/// <summary>
/// The console's session: it starts with the process; Complete logs how long it lasted.
/// </summary>
public class SessionTracker
{
    private static readonly SessionTracker instance = new SessionTracker();
    private readonly DateTime started = DateTime.Now;

    public static SessionTracker GetInstance()
    {
        return instance;
    }

    public void Complete()
    {
        TordaFenLogger.GetLogger("Session").Info(string.Format("Session ended after {0:hh\\:mm\\:ss}.", DateTime.Now - started));
    }
}
