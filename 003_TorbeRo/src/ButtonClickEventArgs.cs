using System;

/// <summary>
/// Carries no data. BigRoundButton raises ButtonClick with a new instance on each click.
/// </summary>
public class ButtonClickEventArgs : EventArgs
{
}
