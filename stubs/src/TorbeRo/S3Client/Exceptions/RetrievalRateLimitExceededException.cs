// Stand-in for the S3 client's error on a retrieval past the bucket's retrieval limit.
using System;

namespace TorbeRo.S3Client.Exceptions
{
    public class RetrievalRateLimitExceededException : Exception
    {
        public RetrievalRateLimitExceededException(string message) : base(message)
        {
        }
    }
}
