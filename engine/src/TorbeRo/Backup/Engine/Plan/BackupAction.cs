using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A command line run before or after a backup.
    /// </summary>
    [XmlInclude(typeof(BackupActionPre))]
    [XmlInclude(typeof(BackupActionPost))]
    public class BackupAction
    {
        public bool Enabled { get; set; }
        public string FullCommandLine { get; set; }
        public bool TerminateOnFailure { get; set; }
        public bool RunOnBackupFailure { get; set; }

        // The plan runner's members: the command runs as a process of the shell (sh -c, cmd /c);
        // StandardInput is written to it line by line.

        private Process process;

        [XmlIgnore]
        public string CommandLine
        {
            get { return FullCommandLine; }
            set { FullCommandLine = value; }
        }

        [XmlIgnore]
        public List<string> StandardInput { get; } = new List<string>();

        [XmlIgnore]
        public bool Executed { get; private set; }

        [XmlIgnore]
        public bool Failed { get; private set; }

        [XmlIgnore]
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Runs the command and waits for it; a non-zero exit code or no start at all is a failure.
        /// </summary>
        public void Run()
        {
            bool windows = Path.DirectorySeparatorChar == '\\';
            ProcessStartInfo info = new ProcessStartInfo(windows ? "cmd" : "/bin/sh", (windows ? "/c " : "-c \"") + (windows ? FullCommandLine : FullCommandLine.Replace("\"", "\\\"") + "\""));
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardError = true;
            Executed = true;
            try
            {
                process = Process.Start(info);
                foreach (string line in StandardInput)
                {
                    process.StandardInput.WriteLine(line);
                }
                process.StandardInput.Close();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Failed = process.ExitCode != 0;
                ErrorMessage = Failed ? string.Format("The command exited with code {0}. {1}", process.ExitCode, error).Trim() : null;
            }
            catch (Exception e)
            {
                Failed = true;
                ErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Ends the command if it is running.
        /// </summary>
        public void Cancel()
        {
            try
            {
                if (process != null && !process.HasExited)
                {
                    process.Kill();
                }
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
