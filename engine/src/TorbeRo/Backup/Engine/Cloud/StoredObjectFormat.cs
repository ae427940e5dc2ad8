using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using TorbeRo.Base.Encryption;

namespace TorbeRo.Backup.Engine.Cloud
{
    /// <summary>
    /// How a version is stored: under "history path/modification ticks (UTC)", with ".diff" when it is a
    /// differential version (DifferentialVersion), ".gz" when compressed (GZip) and ".enc" when encrypted
    /// (AES-256, key from the password and a salt kept at the head of the object with the IV).
    /// </summary>
    public static class StoredObjectFormat
    {
        /// <summary>
        /// Shared by MakeKey, IsDifferential and TryParseKey, which must all agree on it.
        /// </summary>
        private const string DifferentialSuffix = ".diff";

        /// <summary>
        /// The suffix order is fixed as .diff, .gz, .enc, and TryParseKey strips them in reverse.
        /// Example: path "p", ticks 42 and all flags set give "p/42.diff.gz.enc".
        /// </summary>
        public static string MakeKey(string historyPath, DateTime modifiedUtc, bool compressed, bool encrypted, bool differential = false)
        {
            return historyPath + "/" + modifiedUtc.Ticks.ToString(CultureInfo.InvariantCulture) + (differential ? DifferentialSuffix : string.Empty) +
                (compressed ? ".gz" : string.Empty) + (encrypted ? ".enc" : string.Empty);
        }

        public static bool IsDifferential(string key)
        {
            // Only the name after the last slash is checked, so a ".diff" inside the history path
            // does not count. It uses Contains, not EndsWith, because .gz and .enc may follow.
            return key.Substring(key.LastIndexOf('/') + 1).Contains(DifferentialSuffix);
        }

        public static bool TryParseKey(string key, out string historyPath, out DateTime modifiedUtc, out bool compressed, out bool encrypted)
        {
            int slash = key.LastIndexOf('/');
            string name = key.Substring(slash + 1);
            historyPath = slash < 0 ? null : key.Substring(0, slash);
            encrypted = name.EndsWith(".enc", StringComparison.Ordinal);
            name = encrypted ? name.Substring(0, name.Length - 4) : name;
            compressed = name.EndsWith(".gz", StringComparison.Ordinal);
            name = compressed ? name.Substring(0, name.Length - 3) : name;
            name = name.EndsWith(DifferentialSuffix, StringComparison.Ordinal) ? name.Substring(0, name.Length - DifferentialSuffix.Length) : name;
            long ticks;
            // A valid key needs a slash past the first character and a name of plain digits, with
            // no sign or spaces. The value must lie within DateTime's tick range so the
            // constructor cannot throw. On failure modifiedUtc is MinValue, while historyPath may
            // still be set.
            bool valid = slash > 0 && long.TryParse(name, NumberStyles.None, CultureInfo.InvariantCulture, out ticks) && ticks <= DateTime.MaxValue.Ticks;
            modifiedUtc = valid ? new DateTime(long.Parse(name, CultureInfo.InvariantCulture), DateTimeKind.Utc) : DateTime.MinValue;
            return valid;
        }

        /// <summary>
        /// Writes the source as it is to be stored into a new temporary file and returns its name.
        /// </summary>
        public static string Pack(string source, bool compress, string password)
        {
            // The temporary file is returned, not deleted; the caller owns it.
            string packed = Path.GetTempFileName();
            using (Stream input = System.IO.File.OpenRead(source))
            using (Stream output = System.IO.File.Create(packed))
            {
                Stream target = output;
                // A null password means no encryption; an empty password still encrypts.
                if (password != null)
                {
                    byte[] salt = new byte[16];
                    using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                    {
                        random.GetBytes(salt);
                    }
                    Aes aes = CreateAes(password, salt);
                    aes.GenerateIV();
                    // The salt and then the IV are written in the clear ahead of the ciphertext,
                    // 16 bytes each, which is exactly what Unpack reads back.
                    output.Write(salt, 0, salt.Length);
                    output.Write(aes.IV, 0, aes.IV.Length);
                    target = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write);
                }
                // Compression runs before encryption; Unpack undoes them in the reverse order.
                Stream writer = compress ? new GZipStream(target, CompressionMode.Compress) : target;
                input.CopyTo(writer);
                // Flush does not complete either stream: the GZip trailer and the final padded AES
                // block are written only by the Dispose calls below.
                writer.Flush();
                if (writer != output)
                {
                    writer.Dispose();
                }
                if (target != output && target != writer)
                {
                    target.Dispose();
                }
            }
            return packed;
        }

        /// <summary>
        /// Writes the content of a stored object (fetched into packed) to target. A wrong password
        /// gives InvalidKeyException.
        /// </summary>
        public static void Unpack(string packed, string target, bool compressed, bool encrypted, string password)
        {
            using (Stream input = System.IO.File.OpenRead(packed))
            using (Stream output = System.IO.File.Create(target))
            {
                Stream source = input;
                try
                {
                    if (encrypted)
                    {
                        byte[] salt = new byte[16];
                        byte[] iv = new byte[16];
                        input.Read(salt, 0, salt.Length);
                        input.Read(iv, 0, iv.Length);
                        // A null password is read as empty here, while Pack skips encryption for
                        // null.
                        Aes aes = CreateAes(password ?? string.Empty, salt);
                        aes.IV = iv;
                        source = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read);
                    }
                    if (compressed)
                    {
                        // Decompression runs after decryption, the mirror of Pack.
                        source = new GZipStream(source, CompressionMode.Decompress);
                    }
                    source.CopyTo(output);
                }
                catch (CryptographicException e)
                {
                    // Only the message is kept; the CryptographicException itself is not attached.
                    throw new InvalidKeyException(e.Message);
                }
            }
        }

        private static Aes CreateAes(string password, byte[] salt)
        {
            Aes aes = Aes.Create();
            // The iteration count, the 32-byte key and the 16-byte salt must stay as they are, or
            // objects already stored can no longer be decrypted.
            aes.KeySize = 256;
            aes.Key = new Rfc2898DeriveBytes(password, salt, 1000).GetBytes(32);
            return aes;
        }
    }
}
