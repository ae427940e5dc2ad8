using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// The state of the upload queue: a() whether it stopped on a fatal error.
    /// </summary>
    public class HO : EventArgs
    {
        private readonly bool fatal;

        public HO(bool fatal)
        {
            this.fatal = fatal;
        }

        public bool a() { return fatal; }
    }
}

namespace TorbeRo.Backup.Engine
{
    public delegate void Ho(object sender, HO e);
}
