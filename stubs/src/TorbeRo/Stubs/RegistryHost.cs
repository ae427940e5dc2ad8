// Stands in for the Windows registry as far as the product reads it: a value is a file
// Registry/<key>/<name> under StandInSettings.DataFolder, and every read is recorded in Registry/reads.log.
using System.IO;

namespace TorbeRo.Stubs
{
    public static class RegistryHost
    {
        /// <summary>The value, or null when the key has no such value.</summary>
        public static string GetValue(string key, string name)
        {
            string folder = StandInSettings.Folder("Registry");
            File.AppendAllText(Path.Combine(folder, "reads.log"), key + "\\" + name + "\n");
            string file = Path.Combine(folder, StandInSettings.SafeName(key), StandInSettings.SafeName(name));
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }
    }
}
