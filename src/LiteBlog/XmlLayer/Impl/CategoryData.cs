/*
 * Keeps categories as one list in the Categories file keyed by CatID, with post counts changed in
 * place through ListData's read, edit and write cycle.
 */
using System.Linq;
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    public class CategoryData : ListData<Category>, ICategoryData
    {
        public CategoryData(IDataContext context)
            : base(context, DataStoreType.Categories, category => category.CatID)
        {
        }

        /// <summary>
        /// Refuses an id that is already stored.
        /// </summary>
        public bool Create(Category category)
        {
            // Ids are compared with ==, so the check is exact and case-sensitive.
            if (Get().Any(c => c.CatID == category.CatID))
            {
                return false;
            }

            Put(category.CatID, category);
            return true;
        }

        public void Update(string oldId, Category category)
        {
            // Copying onto the stored item rather than calling Put is what keeps the stored Count.
            Change(oldId, old =>
            {
                old.CatID = category.CatID;
                old.Name = category.Name;
                old.Order = category.Order;
            });
        }

        public void Increment(string id)
        {
            // Each call reads and rewrites the whole Categories file to change one counter.
            Change(id, category => category.Count++);
        }

        public void Decrement(string id)
        {
            Change(id, category => category.Count--);
        }
    }
}
