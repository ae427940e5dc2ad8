/// <summary>
/// A saved login and its password (the VMware host page's login list).
/// </summary>
public class LoginPassword
{
    public string Login { get; set; }
    public string Password { get; set; }
}
