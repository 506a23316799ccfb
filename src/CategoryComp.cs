/*
 * Manages blog categories: the list is read through a cache, and categories are created, updated
 * and deleted while the posts (through BlogComponent) and the site map are kept in step. Get()
 * loads the categories from the data layer sorted by Order when the cache has none and caches that
 * list, and every lookup, including the duplicate id and name checks, runs over it. Create and
 * Update refuse a clashing id or name before anything is written. Update and Delete move or clear
 * the posts' category and the site-map URL before the data-layer write. BlogComponent and
 * SiteMapComponent are set from outside, and the Resolve attributes name the ones each method
 * uses.
 */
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
    public class CategoryComp : BaseComp<ICategoryData>, ICategoryComp
    {
        public CategoryComp(ICategoryData data, ICacheComp cache) : base(data, cache) { }
 
        public BlogComp BlogComponent { get; set; }
 
        public SiteMapComp SiteMapComponent { get; set; }
 
        /// <summary>
        /// Splits the comma list, dropping empty entries, looks up each id and joins the names with
        /// ", ". For example "a,,b" gives the names of a and b, such as "A, B". An id with no
        /// category makes Get(id) null, so reading Name throws. An input with no ids leaves
        /// Aggregate nothing to fold, and it throws.
        /// </summary>
        public string GetNames(string csvIds)
        {
            string[] ids = csvIds.Split(
                new char[] { ',' },
                StringSplitOptions.RemoveEmptyEntries);
 
            return ids.Select(id => Get(id).Name)
                      .Aggregate((cur, next) => cur + ", " + next);
        }
 
        #region ICategoryComp Members
        public List<Category> Get()
        {
            var cats = _cache.Get<List<Category>>(CacheType.Categories);
            if (cats == null)
            {
                cats = _data.Get().OrderBy(cat => cat.Order).ToList();
                _cache.Put(CacheType.Categories, cats);
            }
 
            return cats;
        }
 
        /// <summary>
        /// SingleOrDefault gives null when no category has the id and throws if more than one has
        /// it.
        /// </summary>
        public Category Get(string id)
        {
            return Get().SingleOrDefault(item => item.CatID == id);
        }
 
        [Resolve("SiteMapComponent")]
        public MethodResult Create(Category item)
        {
            // The id is checked before the name, so an item that clashes on both reports
            // DuplicateId.
            if (IdExists(item.CatID))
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
                SiteMapComponent.Add(SiteMapType.Category, GetSiteMapUrl(item.CatID));
            }
            return result;
        }
 
        [Resolve("SiteMapComponent"), Resolve("BlogComponent")]
        public MethodResult Update(string oldId, Category item)
        {
            Category old = Get(oldId);
 
            if (old == null)
            {
                return MethodResult.Failure;
            }
            // Duplicates are looked for only when the id or name actually changes, so a category
            // that keeps its own id or name does not clash with itself.
            if (old.CatID != item.CatID && IdExists(item.CatID))
            {
                return MethodResult.DuplicateId;
            }
            if (old.Name != item.Name && NameExists(item.Name))
            {
                return MethodResult.DuplicateName;
            }
 
            // A changed id moves its posts to the new id and rewrites the site-map location from
            // "/old" to "/new". An unchanged id only refreshes the entry's timestamp.
            if (oldId != item.CatID)
            {
                BlogComponent.ChangeCategory(oldId, item.CatID);
                SiteMapComponent.UpdateUrl(SiteMapType.Category, GetSiteMapUrl(oldId).Location, GetSiteMapUrl(item.CatID).Location);
            }
            else
            {
                SiteMapComponent.Update(SiteMapType.Category, GetSiteMapUrl(item.CatID));
            }
 
            // The data-layer update runs after the posts and site map are changed, and
            // UpdateSuccess is returned whenever the checks above pass.
            _data.Update(oldId, item); return MethodResult.UpdateSuccess;
        }
 
        [Resolve("SiteMapComponent"), Resolve("BlogComponent")]
        public MethodResult Delete(string id)
        {
            // Posts are given an empty category before this one is removed. The id is not checked,
            // and DeleteSuccess is returned in every case.
            BlogComponent.ChangeCategory(id, String.Empty);
            _data.Delete(id);
            SiteMapComponent.Delete(SiteMapType.Category, GetSiteMapUrl(id).Location);
            return MethodResult.DeleteSuccess;
        }
        #endregion
 
        #region Exists Methods
        /// <summary>
        /// Works over the cached list from Get(), so it sees the same data as the lookups.
        /// </summary>
        private bool IdExists(string id)
        {
            var cat = Get().SingleOrDefault(c => c.CatID == id);
            return cat != null;
        }
 
        private bool NameExists(string name)
        {
            var cat = Get().SingleOrDefault(c => c.Name == name);
            return cat != null;
        }
        #endregion
 
        #region Increment & Decrement Methods
        /// <summary>
        /// A null or empty id is skipped, and any other id is passed to the data layer.
        /// </summary>
        internal void Increment(string catId)
        {
            if (!String.IsNullOrEmpty(catId))
            {
                this._data.Increment(catId);
            }
        }
 
        internal void Decrement(string catID)
        {
            if (!String.IsNullOrEmpty(catID))
            {
                this._data.Decrement(catID);
            }
        }
        #endregion
 
        /// <summary>
        /// The location is "/" followed by the id, so "news" becomes "/news", stamped with the
        /// current UTC time.
        /// </summary>
        private SiteMapUrl GetSiteMapUrl(string catId)
        {
            return new SiteMapUrl
            {
                Location = "/" + catId,
                LastModifiedTime = DateTime.UtcNow
            };
        }
    }
}
