using System;
using System.IO;

namespace TorbeRo.Stubs
{
    /// <summary>
    /// Stands in for the vendor's support web service (feedback and error reports): each report is kept
    /// as a file in the Support folder of the stand-ins' data folder; the answer is the report's ID.
    /// </summary>
    public static class SupportService
    {
        public static string Folder
        {
            get { return Path.Combine(StandInSettings.DataFolder, "Support"); }
        }

        public static string Send(string kind, string email, string text)
        {
            Directory.CreateDirectory(Folder);
            string id = Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(Folder, id + ".txt"), string.Join(Environment.NewLine, kind, email, DateTime.Now.ToString("s"), text));
            return id;
        }
    }
}
