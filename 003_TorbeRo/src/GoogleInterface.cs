/*
 * Connects a sign-in flow to a backup connection that is reached only through a factory delegate
 * given at construction. The abstract base keeps that factory and a cloud server object. The two
 * subclasses read and write the refresh token and user email on whatever connection the factory
 * returns, each cast to its own connection type. BeginAuthentication must run first: it creates
 * and stores the cloud server, then listens for the interactive-authentication event, whose
 * handler copies the received credentials onto the connection.
 */
using System;

using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Client.Options;

public abstract class AuthenticationProvider
{
    /// <summary>
    /// Null until a subclass calls SetOptions; both subclasses do that only in BeginAuthentication.
    /// </summary>
    CloudServer m_options;
    /// <summary>
    /// Invoked on every token or email access, so each access works on whatever connection the
    /// factory returns at that moment.
    /// </summary>
    Func<BaseConnection> m_connectionFunc;

    public abstract string GetRefreshToken();
    public abstract void SetRefreshToken(string value);
    public abstract string GetUserEmail();
    public abstract void SetUserEmail(string value);
    public abstract void BeginAuthentication();
    public abstract void CancelAuthentication();

    public CloudServer GetOptions()
    {
        return m_options;
    }

    protected void SetOptions(CloudServer value)
    {
        m_options = value;
    }

    public Func<BaseConnection> GetConnectionFactory()
    {
        return m_connectionFunc;
    }

    /// <summary>
    /// Private, so the factory is set only by the constructor and never replaced.
    /// </summary>
    private void SetConnectionFactory(Func<BaseConnection> value)
    {
        m_connectionFunc = value;
    }

    protected AuthenticationProvider(Func<BaseConnection> connection)
    {
        SetConnectionFactory(connection);
    }
}
public class GoogleAuthenticationProvider : AuthenticationProvider
{
    public GoogleAuthenticationProvider(Func<BaseConnection> connection) : base(connection)
    {
    }

    public override string GetRefreshToken()
    {
        // Throws InvalidCastException if the factory returns something other than a
        // GoogleConnection; every accessor in this class casts the same way.
        return ((GoogleConnection)GetConnectionFactory().Invoke()).RefreshToken;
    }

    public override void SetRefreshToken(string value)
    {
        ((GoogleConnection)GetConnectionFactory().Invoke()).RefreshToken = value;
    }

    public override string GetUserEmail()
    {
        return ((GoogleConnection)GetConnectionFactory().Invoke()).UserEMail;
    }

    public override void SetUserEmail(string value)
    {
        ((GoogleConnection)GetConnectionFactory().Invoke()).UserEMail = value;
    }

    public override void BeginAuthentication()
    {
        // Stores a new cloud instance made from the current connection; before this runs,
        // GetOptions returns null.
        SetOptions(GetConnectionFactory().Invoke().CreateCloudInstance());
        var googleSettings = (GoogleSettings)GetOptions().GetSettings();

        // Each call subscribes on the settings of the newly created instance.
        googleSettings.InteractiveAuthenticationProceeded += new EventHandler<EventArgs>(OnInteractiveAuthenticationProceeded);
    }

    void OnInteractiveAuthenticationProceeded(object sender, EventArgs args)
    {
        // The args must be an AuthEventArgs, or the cast throws before any value is copied.
        var conn = (GoogleConnection)GetConnectionFactory().Invoke();
        var authArgs = (AuthEventArgs)args;

        conn.RefreshToken = authArgs.GetCredentials().RefreshToken;
        conn.UserEMail = authArgs.GetCredentials().EMail;
        // Writes the same values again through the setters, which invoke the factory once more.
        SetUserEmail(conn.UserEMail);
        SetRefreshToken(conn.RefreshToken);
    }

    /// <summary>
    /// Must follow BeginAuthentication, because before it the stored server is null.
    /// </summary>
    public override void CancelAuthentication()
    {
        ((GoogleAuthenticator)GetOptions()).Cancel(null);
    }
}
/// <summary>
/// Follows GoogleAuthenticationProvider step for step, but casts to GoogleDriveConnection,
/// GDocsSettings and GoogleDriveAuthenticator.
/// </summary>
public class GoogleDriveAuthenticationProvider : AuthenticationProvider
{
    public GoogleDriveAuthenticationProvider(Func<BaseConnection> connection) : base(connection)
    {

    }

    public override string GetRefreshToken()
    {
        return ((GoogleDriveConnection)GetConnectionFactory().Invoke()).RefreshToken;
    }

    public override void SetRefreshToken(string value)
    {
        ((GoogleDriveConnection)GetConnectionFactory().Invoke()).RefreshToken = value;
    }

    public override string GetUserEmail()
    {
        return ((GoogleDriveConnection)GetConnectionFactory().Invoke()).UserEMail;
    }

    public override void SetUserEmail(string value)
    {
        ((GoogleDriveConnection)GetConnectionFactory().Invoke()).UserEMail = value;
    }

    public override void BeginAuthentication()
    {
        SetOptions(GetConnectionFactory().Invoke().CreateCloudInstance());
        var googleSettings = (GDocsSettings)GetOptions().GetSettings();

        googleSettings.InteractiveAuthenticationProceeded += new EventHandler<EventArgs>(OnInteractiveAuthenticationProceeded);
    }

    void OnInteractiveAuthenticationProceeded(object sender, EventArgs args)
    {
        var conn = (GoogleDriveConnection)GetConnectionFactory().Invoke();
        var authArgs = (AuthEventArgs)args;

        conn.RefreshToken = authArgs.GetCredentials().RefreshToken;
        conn.UserEMail = authArgs.GetCredentials().EMail;
        SetUserEmail(conn.UserEMail);
        SetRefreshToken(conn.RefreshToken);
    }

    public override void CancelAuthentication()
    {
        ((GoogleDriveAuthenticator)GetOptions()).Cancel(null);
    }
}
