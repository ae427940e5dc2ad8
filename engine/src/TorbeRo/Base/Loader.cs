using System;
using System.IO;
using System.Reflection;

namespace TorbeRo.Base
{
    /// <summary>
    /// Makes the product's assemblies load from the program's folder, wherever the program is started from.
    /// </summary>
    public static class Loader
    {
        public static void Load()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }
    }
}
