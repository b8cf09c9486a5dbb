using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Deep copies of serializable objects.
    /// </summary>
    public static class Cloner
    {
        /// <summary>
        /// A deep copy of the object and all it refers to, made through binary serialization.
        /// </summary>
        public static object Clone(object obj)
        {
            if (obj == null)
                return null;
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, obj);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }
    }
}
