using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Fills the environment variables (%NAME%) a text names.
    /// </summary>
    public static class StringFormatter
    {
        public static string Format(string text)
        {
            return Environment.ExpandEnvironmentVariables(text);
        }
    }
}
