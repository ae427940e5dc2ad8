using System;

/// <summary>
/// Where the console registers the handler that shows the interactive Google sign-in; the engine's authenticators
/// send their requests through it.
/// </summary>
public static class AuthRegistry
{
    private static EventHandler<GoogleAuthRequest> s_handler;

    /// <summary>
    /// Registering the same handler again keeps it once.
    /// </summary>
    public static void Register(EventHandler<GoogleAuthRequest> handler)
    {
        s_handler -= handler;
        s_handler += handler;
    }

    public static void Request(object sender, GoogleAuthRequest request)
    {
        EventHandler<GoogleAuthRequest> handler = s_handler;
        if (handler != null)
        {
            handler(sender, request);
        }
    }
}
