/*
 * Loads and saves the site settings as one object.
 */
using LiteBlog.Common.Entities;

namespace LiteBlog.XmlLayer.Contracts
{
    public interface ISettingsData
    {
        Settings Load();
        void Save(Settings settings);
    }
}
