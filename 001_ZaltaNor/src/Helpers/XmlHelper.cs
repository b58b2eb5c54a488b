using System.IO;
using System.Xml.Serialization;

namespace ZaltaNor.Helpers
{
    public static class XmlHelper
    {
        /// <summary>
        /// Reads the file as a T; a file that is not a T throws.
        /// </summary>
        public static T Deserialize<T>(string path)
        {
            using (var reader = new StreamReader(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
