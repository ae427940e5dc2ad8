using System;

namespace TorbeRo.Base.Exceptions
{
    /// <summary>
    /// A request to the storage was aborted (the run stopped it).
    /// </summary>
    public class RequestAbortedException : Exception
    {
        public RequestAbortedException(string message) : base(message)
        {
        }
    }
}
