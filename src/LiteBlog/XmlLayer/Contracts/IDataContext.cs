using LiteBlog.Common.Enums;

namespace LiteBlog.XmlLayer.Contracts
{
    /// <summary>
    /// Where the data stores live: one file per store, or per id for posts and pages.
    /// </summary>
    public interface IDataContext
    {
        string DataPath { get; set; }

        string GetPath(DataStoreType type);
        string GetPath(DataStoreType type, string id);
    }
}
