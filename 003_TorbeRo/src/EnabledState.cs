/// <summary>
/// Two-valued on/off state stored as an int, where Disabled is zero and Enabled is one.
/// </summary>
public enum EnabledState : int
{
    Disabled = 0,
    Enabled = 1,
}
