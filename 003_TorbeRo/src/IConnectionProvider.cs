/*
 * Lets a holder expose a BaseConnection that callers can both read and replace.
 */
using TorbeRo.Backup.Engine.Cloud.Connection;

public interface IConnectionProvider
{
    BaseConnection Connection { get; set; }
}
