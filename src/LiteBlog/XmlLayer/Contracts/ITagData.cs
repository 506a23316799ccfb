using System.Collections.Generic;
using LiteBlog.Common.Entities;

namespace LiteBlog.XmlLayer.Contracts
{
    public interface ITagData
    {
        List<Tag> Get();
        bool Create(Tag tag);
        /// <summary>
        /// Changes the id and name; the post count stays.
        /// </summary>
        void Update(string oldId, Tag tag);
        void Delete(string id);

        void Increment(string id);
        void Decrement(string id);
    }
}
