using System.Threading;

namespace TorbeRo.Base
{
    /// <summary>
    /// The handler that the product's worker threads hand the exceptions they do not catch to.
    /// </summary>
    public static class CommonTools
    {
        public static ThreadExceptionEventHandler ThreadExceptionHandler { get; private set; }

        public static void SetAppThreadExceptionHandler(ThreadExceptionEventHandler handler)
        {
            ThreadExceptionHandler = handler;
        }
    }
}
