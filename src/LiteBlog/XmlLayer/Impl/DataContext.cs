using System.IO;
using System.Web;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    /// <summary>
    /// Each store is the XML file named after it in DataPath, such as Categories.xml; posts and
    /// pages keep one file per id in a folder named after their store, such as Post/{id}.xml.
    /// </summary>
    public class DataContext : IDataContext
    {
        private string _dataPath;

        /// <summary>
        /// Defaults to the site's App_Data folder.
        /// </summary>
        public string DataPath
        {
            get
            {
                return _dataPath ?? Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
            }
            set
            {
                _dataPath = value;
            }
        }

        public string GetPath(DataStoreType type)
        {
            return Path.Combine(DataPath, type + ".xml");
        }

        public string GetPath(DataStoreType type, string id)
        {
            return Path.Combine(DataPath, type.ToString(), id + ".xml");
        }
    }
}
