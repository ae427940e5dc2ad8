using System;

namespace TorbeRo.Backup.Console.Presenter
{
    /// <summary>
    /// The event data of an action raised by a tab control.
    /// </summary>
    public class ActionEventArgs : EventArgs
    {
    }
}
