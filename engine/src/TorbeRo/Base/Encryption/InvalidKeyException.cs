using System;

namespace TorbeRo.Base.Encryption
{
    /// <summary>
    /// The password does not decrypt the data.
    /// </summary>
    public class InvalidKeyException : Exception
    {
        public InvalidKeyException(string message) : base(message)
        {
        }
    }
}
