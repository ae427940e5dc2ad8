/// <summary>
/// Handler signature that carries the sender and the ItemChangedEventArgs for the change.
/// </summary>
public delegate void ItemChangedEventHandler(object sender, ItemChangedEventArgs e);
