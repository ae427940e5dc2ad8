using System;

namespace TorbeRo.Base.Exceptions
{
    /// <summary>
    /// The one error that marks an operation skipped on purpose: Instance().GetError().
    /// </summary>
    public class SkippedOperation
    {
        private static readonly SkippedOperation instance = new SkippedOperation();
        private readonly Exception skipped = new OperationCanceledException("The operation was skipped.");

        public static SkippedOperation Instance() { return instance; }

        public Exception GetError() { return skipped; }
    }
}
