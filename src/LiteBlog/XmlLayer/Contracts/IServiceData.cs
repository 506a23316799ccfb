/*
 * Loads and saves the whole service list in one call.
 */
using System.Collections.Generic;
using LiteBlog.Common.Entities;

namespace LiteBlog.XmlLayer.Contracts
{
    public interface IServiceData
    {
        List<ServiceItem> Load();
        void Save(List<ServiceItem> items);
    }
}
