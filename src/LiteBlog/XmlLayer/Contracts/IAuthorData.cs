using System.Collections.Generic;
using LiteBlog.Common.Entities;

namespace LiteBlog.XmlLayer.Contracts
{
    public interface IAuthorData
    {
        List<Author> Get();
        void Create(Author author);
        /// <summary>
        /// Replaces the author whose id is oldId, all of it.
        /// </summary>
        void Update(string oldId, Author author);
        void Delete(string id);
    }
}
