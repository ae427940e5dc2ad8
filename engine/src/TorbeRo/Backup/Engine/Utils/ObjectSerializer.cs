using System.IO;
using System.Xml.Serialization;

namespace TorbeRo.Backup.Engine.Utils
{
    /// <summary>
    /// Writes an object to an XML file and reads it back. The password and compression arguments
    /// are taken for the callers' form; the file is plain XML (the upload packs it as the plan says).
    /// </summary>
    public static class ObjectSerializer<T>
    {
        public static void ToFile(string path, T value, string password, bool compress)
        {
            using (Stream stream = System.IO.File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }

        public static void Serialize(string path, T value, string password, bool compress) { ToFile(path, value, password, compress); }

        public static T FromFile(string path)
        {
            using (Stream stream = System.IO.File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
