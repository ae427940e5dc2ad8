using System;

namespace TorbeRo.Backup.Engine
{
    public class FileProcessedArgs : EventArgs
    {
        private readonly string path;

        /// <summary>
        /// GetPath returns the path given here, unchanged.
        /// </summary>
        public FileProcessedArgs(string path) { this.path = path; }

        public string GetPath() { return path; }
    }
}
