using System;

namespace TorbeRo.Base.Exceptions
{
    /// <summary>
    /// The one error that marks an operation skipped on purpose: A().a().
    /// </summary>
    public class hE
    {
        private static readonly hE instance = new hE();
        private readonly Exception skipped = new OperationCanceledException("The operation was skipped.");

        public static hE A() { return instance; }

        public Exception a() { return skipped; }
    }
}
