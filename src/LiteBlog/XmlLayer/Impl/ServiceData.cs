/*
 * Reads and writes the service item list as the whole Services file through the XmlData
 * serializer; each Save replaces the file's content entirely.
 */
using System.Collections.Generic;
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    public class ServiceData : XmlData, IServiceData
    {
        public ServiceData(IDataContext context) : base(context) { }

        public List<ServiceItem> Load()
        {
            return Read<List<ServiceItem>>(_context.GetPath(DataStoreType.Services));
        }

        public void Save(List<ServiceItem> items)
        {
            Write(_context.GetPath(DataStoreType.Services), items);
        }
    }
}
