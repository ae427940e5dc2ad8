/// <summary>
/// How a SQL Server instance is logged on to: Windows authentication, or a SQL login and password.
/// </summary>
public interface IAuthentication
{
    bool IsWindowsAuthentication { get; set; }
    string Login { get; set; }
    string Password { get; set; }
}
