// Stand-in for the WURFL device detection library, which no registry here serves: only the
// members that SettingsComp calls. It opens the data file it is given, a zip holding one XML
// file, and fails when that file is missing or holds no readable XML. It detects no devices.
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace WURFL
{
    public interface IWURFLManager
    {
    }

    public static class WURFLManagerBuilder
    {
        public static IWURFLManager Build(Config.InMemoryConfigurer config)
        {
            using (ZipArchive archive = ZipFile.OpenRead(config.MainFilePath))
            using (Stream stream = archive.Entries.Single().Open())
            {
                XDocument.Load(stream);
            }

            return new WURFLManager();
        }
    }

    internal class WURFLManager : IWURFLManager
    {
    }
}

namespace WURFL.Config
{
    public class InMemoryConfigurer
    {
        internal string MainFilePath { get; private set; }

        public InMemoryConfigurer MainFile(string path)
        {
            MainFilePath = path;
            return this;
        }
    }
}
