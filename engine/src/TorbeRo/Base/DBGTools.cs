using System.Diagnostics;

namespace TorbeRo.Base
{
    /// <summary>
    /// Debugging helpers for log lines.
    /// </summary>
    public static class DBGTools
    {
        /// <summary>
        /// The caller's name, as Type.Method.
        /// </summary>
        public static string MethodName()
        {
            System.Reflection.MethodBase method = new StackFrame(1).GetMethod();
            return method.DeclaringType.Name + "." + method.Name;
        }
    }
}
