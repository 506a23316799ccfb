/*
 * Keeps tags as one list in the Tags file keyed by TagId, like CategoryData but with no order
 * field.
 */
using System.Linq;
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    public class TagData : ListData<Tag>, ITagData
    {
        public TagData(IDataContext context)
            : base(context, DataStoreType.Tags, tag => tag.TagId)
        {
        }

        /// <summary>
        /// Refuses an id that is already stored.
        /// </summary>
        public bool Create(Tag tag)
        {
            // Exact, case-sensitive comparison of ids.
            if (Get().Any(t => t.TagId == tag.TagId))
            {
                return false;
            }

            Put(tag.TagId, tag);
            return true;
        }

        public void Update(string oldId, Tag tag)
        {
            // Editing the stored tag in place rather than calling Put is what keeps its Count.
            Change(oldId, old =>
            {
                old.TagId = tag.TagId;
                old.Name = tag.Name;
            });
        }

        public void Increment(string id)
        {
            // Each count change reads and rewrites the whole Tags file.
            Change(id, tag => tag.Count++);
        }

        public void Decrement(string id)
        {
            Change(id, tag => tag.Count--);
        }
    }
}
