using System;
using System.IO;

namespace TorbeRo.Base
{
    /// <summary>
    /// Named logger that appends its lines to one log file (LogFileName); without a file name it
    /// writes nothing.
    /// </summary>
    public class TordaFenLogger
    {
        /// <summary>
        /// This lock is static and shared by every logger, because they all append to the one file.
        /// Without it, appends from several threads could overlap on the open file.
        /// </summary>
        private static readonly object FileLock = new object();

        public static string LogFileName { get; set; }

        public static LoggingLevel LoggingLevel { get; set; } = LoggingLevel.High;

        /// <summary>
        /// How many events may wait in memory; lines are written as they come, so none wait.
        /// </summary>
        public static int InMemoryEventListSize { get; set; }

        private readonly string name;

        private TordaFenLogger(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Each call builds a new instance and nothing is cached. Loggers with the same name are
        /// separate objects but write the same file.
        /// </summary>
        public static TordaFenLogger GetLogger(string name)
        {
            return new TordaFenLogger(name);
        }

        /// <summary>
        /// Lines are written to the file as they come, so no events wait in memory to be saved.
        /// </summary>
        public static void SaveInMemoryEvents(LoggingLevel level)
        {
        }

        /// <summary>
        /// Debug lines need exactly Debug. Info and notice lines need a level at or after High in
        /// LoggingLevel's order. Warnings, errors and fatal lines need any level but None.
        /// </summary>
        public bool IsDebugEnabled { get { return LoggingLevel == LoggingLevel.Debug; } }
        public bool IsInfoEnabled { get { return LoggingLevel >= LoggingLevel.High; } }
        public bool IsWarnEnabled { get { return LoggingLevel != LoggingLevel.None; } }
        public bool IsErrorEnabled { get { return LoggingLevel != LoggingLevel.None; } }
        public bool IsFatalEnabled { get { return LoggingLevel != LoggingLevel.None; } }

        public void Debug(object message) { Write(IsDebugEnabled, "DEBUG", message, null); }
        public void Debug(object message, Exception exception) { Write(IsDebugEnabled, "DEBUG", message, exception); }
        public void DebugFormat(string format, params object[] args) { Write(IsDebugEnabled, "DEBUG", Format(null, format, args), null); }
        /// <summary>
        /// The fixed-count overloads wrap their arguments in an array, so they follow the same
        /// no-argument rule in Format.
        /// </summary>
        public void DebugFormat(string format, object arg0) { DebugFormat(format, new object[] { arg0 }); }
        public void DebugFormat(string format, object arg0, object arg1) { DebugFormat(format, new object[] { arg0, arg1 }); }
        public void DebugFormat(string format, object arg0, object arg1, object arg2) { DebugFormat(format, new object[] { arg0, arg1, arg2 }); }
        public void DebugFormat(IFormatProvider provider, string format, params object[] args) { Write(IsDebugEnabled, "DEBUG", Format(provider, format, args), null); }

        public void Info(object message) { Write(IsInfoEnabled, "INFO", message, null); }
        public void Info(object message, Exception exception) { Write(IsInfoEnabled, "INFO", message, exception); }
        public void InfoFormat(string format, params object[] args) { Write(IsInfoEnabled, "INFO", Format(null, format, args), null); }
        public void InfoFormat(string format, object arg0) { InfoFormat(format, new object[] { arg0 }); }
        public void InfoFormat(string format, object arg0, object arg1) { InfoFormat(format, new object[] { arg0, arg1 }); }
        public void InfoFormat(string format, object arg0, object arg1, object arg2) { InfoFormat(format, new object[] { arg0, arg1, arg2 }); }
        public void InfoFormat(IFormatProvider provider, string format, params object[] args) { Write(IsInfoEnabled, "INFO", Format(provider, format, args), null); }

        /// <summary>
        /// Notice lines follow the info switch, not a switch of their own.
        /// </summary>
        public void Notice(string format, params object[] args) { Write(IsInfoEnabled, "NOTICE", Format(null, format, args), null); }

        public void Warn(object message) { Write(IsWarnEnabled, "WARN", message, null); }
        public void Warn(object message, Exception exception) { Write(IsWarnEnabled, "WARN", message, exception); }
        public void WarnFormat(string format, params object[] args) { Write(IsWarnEnabled, "WARN", Format(null, format, args), null); }
        public void WarnFormat(string format, object arg0) { WarnFormat(format, new object[] { arg0 }); }
        public void WarnFormat(string format, object arg0, object arg1) { WarnFormat(format, new object[] { arg0, arg1 }); }
        public void WarnFormat(string format, object arg0, object arg1, object arg2) { WarnFormat(format, new object[] { arg0, arg1, arg2 }); }
        public void WarnFormat(IFormatProvider provider, string format, params object[] args) { Write(IsWarnEnabled, "WARN", Format(provider, format, args), null); }

        public void Error(object message) { Write(IsErrorEnabled, "ERROR", message, null); }
        public void Error(object message, Exception exception) { Write(IsErrorEnabled, "ERROR", message, exception); }
        public void ErrorFormat(string format, params object[] args) { Write(IsErrorEnabled, "ERROR", Format(null, format, args), null); }
        public void ErrorFormat(string format, object arg0) { ErrorFormat(format, new object[] { arg0 }); }
        public void ErrorFormat(string format, object arg0, object arg1) { ErrorFormat(format, new object[] { arg0, arg1 }); }
        public void ErrorFormat(string format, object arg0, object arg1, object arg2) { ErrorFormat(format, new object[] { arg0, arg1, arg2 }); }
        public void ErrorFormat(IFormatProvider provider, string format, params object[] args) { Write(IsErrorEnabled, "ERROR", Format(provider, format, args), null); }

        public void Fatal(object message) { Write(IsFatalEnabled, "FATAL", message, null); }
        public void Fatal(object message, Exception exception) { Write(IsFatalEnabled, "FATAL", message, exception); }
        public void FatalFormat(string format, params object[] args) { Write(IsFatalEnabled, "FATAL", Format(null, format, args), null); }
        public void FatalFormat(string format, object arg0) { FatalFormat(format, new object[] { arg0 }); }
        public void FatalFormat(string format, object arg0, object arg1) { FatalFormat(format, new object[] { arg0, arg1 }); }
        public void FatalFormat(string format, object arg0, object arg1, object arg2) { FatalFormat(format, new object[] { arg0, arg1, arg2 }); }
        public void FatalFormat(IFormatProvider provider, string format, params object[] args) { Write(IsFatalEnabled, "FATAL", Format(provider, format, args), null); }

        /// <summary>
        /// A text with no arguments is written as it is, so braces in it do no harm.
        /// </summary>
        private static string Format(IFormatProvider provider, string format, object[] args)
        {
            // With no arguments, Format(null, "{x}", null) gives "{x}", where string.Format would
            // throw FormatException. Braces still have to be valid once any argument is passed.
            if (args == null || args.Length == 0)
            {
                return format;
            }
            return string.Format(provider, format, args);
        }

        private void Write(bool enabled, string level, object message, Exception exception)
        {
            // LogFileName is read once, so the check and the append use the same name even if
            // another thread changes it in between.
            string file = LogFileName;
            // A null or empty file name turns logging off at every level, whatever LoggingLevel
            // says.
            if (!enabled || string.IsNullOrEmpty(file))
            {
                return;
            }
            // Lines have the shape "local time to the millisecond, level, [name], message". A null
            // message gives an empty text.
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}", DateTime.Now, level, name, message);
            if (exception != null)
            {
                // The exception's ToString, including its stack trace, follows on the next lines.
                line += Environment.NewLine + exception;
            }
            lock (FileLock)
            {
                // The folder is created on every write, so a deleted log folder comes back.
                // GetFullPath makes a bare file name resolve against the current directory;
                // GetDirectoryName alone would give an empty text, and CreateDirectory would throw
                // on it.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                File.AppendAllText(file, line + Environment.NewLine);
            }
        }
    }
}
