using System.Collections.Generic;
using LiteBlog.Common.Entities;

namespace LiteBlog.XmlLayer.Contracts
{
    public interface ICategoryData
    {
        List<Category> Get();
        bool Create(Category category);
        /// <summary>
        /// Changes the id, name and order; the post count stays.
        /// </summary>
        void Update(string oldId, Category category);
        void Delete(string id);

        void Increment(string id);
        void Decrement(string id);
    }
}
