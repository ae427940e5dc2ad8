// Stand-in for the storage client's error on a bucket (container) that does not exist.
using System;

namespace TorbeRo.Base.Exceptions
{
    public class ContainerDoesNotExistException : Exception
    {
        public ContainerDoesNotExistException(string message) : base(message)
        {
        }
    }
}
