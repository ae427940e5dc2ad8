// Stand-in for the S3 client's error on reading an archived object that is not retrieved.
using System;

namespace TorbeRo.S3Client.Exceptions
{
    public class InvalidObjectStateException : Exception
    {
        public InvalidObjectStateException(string message) : base(message)
        {
        }
    }
}
