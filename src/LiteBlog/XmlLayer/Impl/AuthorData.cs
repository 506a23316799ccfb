/*
 * Stores authors as one list in the Authors file keyed by ID; create and update both go through
 * Put.
 */
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    public class AuthorData : ListData<Author>, IAuthorData
    {
        public AuthorData(IDataContext context)
            : base(context, DataStoreType.Authors, author => author.ID)
        {
        }

        public void Create(Author author)
        {
            Put(author.ID, author);
        }

        public void Update(string oldId, Author author)
        {
            // An oldId that is not stored adds the author as a new entry.
            Put(oldId, author);
        }
    }
}
