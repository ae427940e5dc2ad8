/// <summary>
/// Handler signature for selection changes, whose event data is a ButtonClickEventArgs.
/// </summary>
public delegate void SelectionChangedEventHandler(object sender, ButtonClickEventArgs e);
