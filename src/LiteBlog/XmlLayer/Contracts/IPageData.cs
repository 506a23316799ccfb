using System.Collections.Generic;
using LiteBlog.Common.Entities;

namespace LiteBlog.XmlLayer.Contracts
{
    public interface IPageData
    {
        /// <summary>
        /// The pages without their bodies.
        /// </summary>
        List<Page> GetPages();
        Page Load(string id);
        /// <summary>
        /// Creates or replaces the page with the same FileId.
        /// </summary>
        void Save(Page page);
        void Delete(string id);
        bool IsUniqueId(string id);
    }
}
