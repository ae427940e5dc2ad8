// Stand-in for the storage client's error on a bucket name the storage does not accept.
using System;

namespace TorbeRo.Base.Exceptions
{
    public class InvalidBucketNameException : Exception
    {
        public InvalidBucketNameException(string message) : base(message)
        {
        }
    }
}
