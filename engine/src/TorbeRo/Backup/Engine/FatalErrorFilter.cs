using System;
using TorbeRo.Base.Exceptions;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Which errors end a run: the storage itself is not there.
    /// </summary>
    public static class FatalErrorFilter
    {
        public static bool IsFatal(Exception error)
        {
            return error is ContainerDoesNotExistException || error is InvalidBucketNameException || error is System.IO.DirectoryNotFoundException;
        }
    }
}
