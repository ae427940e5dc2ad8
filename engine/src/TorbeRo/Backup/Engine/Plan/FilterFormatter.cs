using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan
{
    public static class FilterFormatter
    {
        public static string Format(List<string> filters)
        {
            // Null entries join as empty text; a null list throws ArgumentNullException.
            return string.Join("; ", filters);
        }
    }
}
