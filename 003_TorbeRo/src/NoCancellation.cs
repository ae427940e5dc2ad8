/// <summary>
/// The cancel token of a call that is never cancelled.
/// </summary>
public class NoCancellation
{
}
