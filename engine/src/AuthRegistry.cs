using System;

/// <summary>
/// Where the console registers the handler that shows the interactive Google sign-in; the engine's authenticators
/// send their requests through it. One window signs in, so the handler registered last is the one asked.
/// </summary>
public static class AuthRegistry
{
    private static EventHandler<GoogleAuthRequest> s_handler;

    /// <summary>
    /// Registering a handler takes the place of the one before.
    /// </summary>
    public static void Register(EventHandler<GoogleAuthRequest> handler)
    {
        s_handler = handler;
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
