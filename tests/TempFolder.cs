using System.IO;
using System.Threading;

namespace TorbeRo.Tests
{
    /// <summary>
    /// Removes a test's settings folder; a run's last status or log write may still be closing, so it tries again briefly.
    /// </summary>
    internal static class TempFolder
    {
        public static void Delete(string folder)
        {
            for (int i = 0; ; i++)
            {
                try { Directory.Delete(folder, true); return; }
                catch (IOException) when (i < 30) { Thread.Sleep(100); }
            }
        }
    }
}
