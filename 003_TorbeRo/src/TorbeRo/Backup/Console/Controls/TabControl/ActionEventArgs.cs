namespace TorbeRo.Backup.Console.Controls.TabControl
{
    using Console.Presenter;

    using System;

    /// <summary>
    /// Delegate ActionEventHandler
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">The <see cref="ActionEventArgs"/> instance containing the event data.</param>
    public delegate void ActionEventHandler(object sender, ActionEventArgs args);

}
