using System;
using System.Collections.Generic;
using System.Linq;
using LiteBlog.Common.Components;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Contracts;
using LiteBlog.Components.Enums;
using LiteBlog.Components.Helpers;
using LiteBlog.XmlLayer.Contracts;
 
namespace LiteBlog.Components
{
    /// <summary>
    /// Manages tags: the list is read through a cache, and tags are created, updated and deleted
    /// while posts (through BlogComponent) and the site map are kept in step. Get() loads tags from
    /// the data layer sorted by Name when the cache has none and caches that list, and every lookup
    /// and duplicate check runs over it. Create and Update refuse a clashing id or name before
    /// writing. Update and Delete change the posts' tags and the "/Tag/" site-map URL before the
    /// data-layer write. BlogComponent and SiteMapComponent are settable properties, and the
    /// Resolve attributes name the ones each method uses.
    /// </summary>
    public class TagComp : BaseComp<ITagData>, ITagComp
    {
        public TagComp(ITagData data, ICacheComp cache) : base(data, cache) { }
 
        public BlogComp BlogComponent { get; set; }
 
        public SiteMapComp SiteMapComponent { get; set; }
 
        /// <summary>
        /// Splits the comma list, dropping empty entries, and joins the tag names with ", ", so
        /// "a,,b" gives names like "A, B". An unknown id makes Get(id) null, so reading Name
        /// throws. An input with no ids makes Aggregate throw.
        /// </summary>
        public string GetNames(string csvIds)
        {
            string[] ids = csvIds.Split(
                new char[] { ',' },
                StringSplitOptions.RemoveEmptyEntries);
 
            return ids.Select(id => Get(id).Name)
                      .Aggregate((cur, next) => cur + ", " + next);
        }
 
        #region ITagComp Members
        public List<Tag> Get()
        {
            var tags = _cache.Get<List<Tag>>(CacheType.Tags);
            if (tags == null)
            {
                tags = _data.Get().OrderBy(tag => tag.Name).ToList();
                _cache.Put(CacheType.Tags, tags);
            }
 
            return tags;
        }
 
        public Tag Get(string id)
        {
            // Null when no tag has the id; throws if more than one has it.
            return Get().SingleOrDefault(item => item.TagId == id);
        }
 
        [Resolve("SiteMapComponent")]
        public MethodResult Create(Tag item)
        {
            // The id is checked before the name, so a clash on both reports DuplicateId.
            if (IdExists(item.TagId))
            {
                return MethodResult.DuplicateId;
            }
 
            if (NameExists(item.Name))
            {
                return MethodResult.DuplicateName;
            }
 
            var isSuccess = _data.Create(item);
 
            var result = isSuccess ? MethodResult.CreateSuccess :
                                     MethodResult.Failure;
 
            // The site-map entry is added only when the create succeeded.
            if (isSuccess)
            {
                SiteMapComponent.Add(SiteMapType.Tag, GetSiteMapUrl(item.TagId));
            }
            return result;
        }
 
        [Resolve("SiteMapComponent"), Resolve("BlogComponent")]
        public MethodResult Update(string oldId, Tag item)
        {
            Tag old = Get(oldId);
 
            if (old == null)
            {
                return MethodResult.Failure;
            }
            // Duplicates are checked only when the id or name changes, so a tag keeping its own
            // values does not clash with itself.
            if (old.TagId != item.TagId && IdExists(item.TagId))
            {
                return MethodResult.DuplicateId;
            }
            if (old.Name != item.Name && NameExists(item.Name))
            {
                return MethodResult.DuplicateName;
            }
 
            // A renamed id moves its posts and the existing site-map URL; an unchanged id only
            // refreshes its timestamp.
            if (oldId != item.TagId)
            {
                // ChangeTag is given the whole new tag rather than only its id.
                BlogComponent.ChangeTag(oldId, item);
                SiteMapComponent.UpdateUrl(SiteMapType.Tag, GetSiteMapUrl(oldId).Location, GetSiteMapUrl(item.TagId).Location);
            }
            else
            {
                SiteMapComponent.Update(SiteMapType.Tag, GetSiteMapUrl(item.TagId));
            }
 
            // The data-layer update runs after the posts and site map are changed, and
            // UpdateSuccess is returned whenever the checks pass.
            _data.Update(oldId, item); return MethodResult.UpdateSuccess;
        }
 
        [Resolve("SiteMapComponent"), Resolve("BlogComponent")]
        public MethodResult Delete(string id)
        {
            // Posts are detached from this tag before it is removed.
            BlogComponent.ChangeTag(id, null);
            // The id is not checked, and DeleteSuccess is returned in every case.
            _data.Delete(id);
            SiteMapComponent.Delete(SiteMapType.Tag, GetSiteMapUrl(id).Location);
            return MethodResult.DeleteSuccess;
        }
        #endregion
 
        #region Exists Methods
        private bool IdExists(string id)
        {
            var tag = Get().SingleOrDefault(c => c.TagId == id);
            return tag != null;
        }
 
        private bool NameExists(string name)
        {
            var tag = Get().SingleOrDefault(c => c.Name == name);
            return tag != null;
        }
        #endregion
 
        #region Increment & Decrement Methods
        /// <summary>
        /// A null or empty id is skipped, and any other id is passed to the data layer.
        /// </summary>
        internal void Increment(string tagId)
        {
            if (!String.IsNullOrEmpty(tagId))
            {
                _data.Increment(tagId);
            }
        }
 
        internal void Decrement(string tagId)
        {
            if (!String.IsNullOrEmpty(tagId))
            {
                _data.Decrement(tagId);
            }
        }
        #endregion
 
        /// <summary>
        /// The location is "/Tag/" followed by the id, so "csharp" becomes "/Tag/csharp", stamped
        /// with the current UTC time.
        /// </summary>
        private SiteMapUrl GetSiteMapUrl(string tagId)
        {
            return new SiteMapUrl
            {
                Location = "/Tag/" + tagId,
                LastModifiedTime = DateTime.UtcNow
            };
        }
    }
}
