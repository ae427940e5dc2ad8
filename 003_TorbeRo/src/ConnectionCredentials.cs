/// <summary>
/// Holds a server name and a replaceable authentication object, and passes the Windows flag, login
/// and password straight through to that object. The constructor always starts with a
/// SqlAuthentication. Changing UseWindowsAuthentication swaps in a WindowsAuthentication or a
/// SqlAuthentication and copies the three stored values across, so they survive the switch.
/// </summary>
public class ConnectionCredentials
{
    private bool m_useWindowsAuthentication;
    private string m_server;
    private IAuthentication m_authentication;

    public string Server
    {
        get
        {
            return m_server;
        }
        set
        {
            m_server = value;
        }
    }

    public bool IsWindowsAuthentication
    {
        get
        {
            return Authentication.IsWindowsAuthentication;
        }
        set
        {
            Authentication.IsWindowsAuthentication = value;
        }
    }

    public string Login
    {
        get
        {
            return Authentication.Login;
        }
        set
        {
            Authentication.Login = value;
        }
    }

    public string Password
    {
        get
        {
            return Authentication.Password;
        }
        set
        {
            Authentication.Password = value;
        }
    }

    public ConnectionCredentials(string sName)
    {
        Server = sName;
        // This false flag matches the SqlAuthentication built on the next line. The
        // UseWindowsAuthentication setter compares against this field, so the two must agree.
        m_useWindowsAuthentication = false;
        // Authentication must be set before the Login, Password or IsWindowsAuthentication
        // properties are used. The server name reaches this object only here, because the Server
        // setter does not pass later changes on.
        Authentication = new SqlAuthentication(sName);
    }

    public IAuthentication Authentication
    {
        get
        {
            return m_authentication;
        }
        private set
        {
            m_authentication = value;
        }
    }

    public bool UseWindowsAuthentication
    {
        get
        {
            return m_useWindowsAuthentication;
        }
        set
        {
            // Assigning the current value does nothing, so the existing object and its values are
            // kept.
            if (value != m_useWindowsAuthentication)
            {
                IAuthentication oldAuthentication = Authentication;
                Authentication = value ? (IAuthentication)new WindowsAuthentication(Server, HostEnvironment.GetInstance().GetRemoteServer()) : (IAuthentication)new SqlAuthentication(Server);

                // The user's values are copied from the replaced object into the new one.
                // IsWindowsAuthentication is a value kept on the authentication object and does
                // not depend on which class is in use.
                Authentication.IsWindowsAuthentication = oldAuthentication.IsWindowsAuthentication;
                Authentication.Login = oldAuthentication.Login;
                Authentication.Password = oldAuthentication.Password;

                // The field is updated only after the swap, so it always names the class that
                // Authentication currently holds.
                m_useWindowsAuthentication = value;
            }
        }
    }

    public override string ToString()
    {
        return Server;
    }
}
