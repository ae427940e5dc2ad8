// Stand-in for the web clients' error on a refused request (HTTP 403), e.g. a sign-in that was denied.
using System;

namespace TorbeRo.Base.Exceptions
{
    public class Status403Exception : Exception
    {
        public Status403Exception(string message) : base(message)
        {
        }
    }
}
