/*
 * Reads and writes the Settings object as the single Settings file, which Save overwrites whole
 * each time.
 */
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    public class SettingsData : XmlData, ISettingsData
    {
        public SettingsData(IDataContext context) : base(context) { }

        public Settings Load()
        {
            return Read<Settings>(_context.GetPath(DataStoreType.Settings));
        }

        public void Save(Settings settings)
        {
            Write(_context.GetPath(DataStoreType.Settings), settings);
        }
    }
}
