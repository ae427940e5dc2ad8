/// <summary>
/// The log-on to a SQL Server instance with a SQL login.
/// </summary>
public class SqlAuthentication : IAuthentication
{
    public SqlAuthentication(string server)
    {
        Server = server;
    }

    public string Server { get; private set; }
    public bool IsWindowsAuthentication { get; set; }
    public string Login { get; set; }
    public string Password { get; set; }
}
