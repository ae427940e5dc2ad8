// Stand-in for the vendor's web services (diagnostics upload, update download): the folder WebService/ under
// StandInSettings.DataFolder. Each request to a service is kept as a numbered folder under WebService/<service>/,
// one file per field; the request's number is the answer. A file the vendor publishes for download (an installer)
// is a file under WebService/<service>/published/.
using System.Collections.Generic;
using System.IO;

namespace TorbeRo.Stubs
{
    public static class VendorWebService
    {
        private static readonly object s_lock = new object();

        /// <summary>Keeps the request and returns its number (1 for the first request to the service).</summary>
        public static int Submit(string service, IDictionary<string, string> fields)
        {
            lock (s_lock)
            {
                string folder = StandInSettings.Folder(Path.Combine("WebService", StandInSettings.SafeName(service)));
                int number = 1;
                while (Directory.Exists(Path.Combine(folder, number.ToString())))
                {
                    number++;
                }
                string request = Path.Combine(folder, number.ToString());
                Directory.CreateDirectory(request);
                foreach (KeyValuePair<string, string> field in fields)
                {
                    File.WriteAllText(Path.Combine(request, StandInSettings.SafeName(field.Key)), field.Value ?? string.Empty);
                }
                return number;
            }
        }

        /// <summary>Downloads the published file into the target folder; returns its path there, or null when the service publishes no such file.</summary>
        public static string Download(string service, string name, string targetFolder)
        {
            string published = Path.Combine(StandInSettings.DataFolder, "WebService", StandInSettings.SafeName(service), "published", name);
            if (!File.Exists(published))
            {
                return null;
            }
            Directory.CreateDirectory(targetFolder);
            string target = Path.Combine(targetFolder, name);
            File.Copy(published, target, true);
            return target;
        }
    }
}
