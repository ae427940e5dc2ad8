using System;

/// <summary>
/// The event data of <see cref="ItemChangedEventHandler"/>.
/// </summary>
public class ItemChangedEventArgs : EventArgs
{
}
