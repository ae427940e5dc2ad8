using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Whether a value is one of the candidates.
    /// </summary>
    public static class ValueList
    {
        public static bool Contains(object value, object[] candidates)
        {
            return Array.IndexOf(candidates, value) >= 0;
        }
    }
}
