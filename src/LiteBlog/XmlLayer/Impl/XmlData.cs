using System.IO;
using System.Xml.Serialization;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    /// <summary>
    /// Base class of the XML stores: reads and writes an object as the file that the context names.
    /// </summary>
    public abstract class XmlData
    {
        protected IDataContext _context;

        protected XmlData(IDataContext context)
        {
            _context = context;
        }

        protected static T Read<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        protected static void Write<T>(string path, T value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }
    }
}
