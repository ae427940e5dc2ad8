namespace TorbeRo.Backup.Engine.Status
{
    /// <summary>
    /// The encryption password of the run, for the transfers that need it.
    /// </summary>
    public static class PasswordSynchronizer
    {
        public static string Password { get; private set; }

        public static void SetPassword(string password)
        {
            Password = password;
        }
    }
}
