/*
 * Manages static pages: the page list is cached, single pages are read from the data layer, and
 * Update, Delete, Publish and Unpublish also change the page sitemap through SiteMapComponent,
 * using "/Page/" plus the FileId as the location. Update and Unpublish rely on Get(id), which
 * finds only ids present in the cached list.
 */
using LiteBlog.Common.Components;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Contracts;
using LiteBlog.Components.Enums;
using LiteBlog.XmlLayer.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LiteBlog.Components
{
    public class PageComp : BaseComp<IPageData>, IPageComp
    {
        /// <summary>
        /// Dereferenced by Update, Delete, Publish and Unpublish, so it must be set before any of
        /// them runs.
        /// </summary>
        public SiteMapComp SiteMapComponent { get; set; }

        public PageComp(IPageData data, ICacheComp cache) : base(data, cache) { }

        public List<Page> Get()
        {
            // The list is read from the data layer only when the cache has no entry, and is then
            // stored for later calls.
            List<Page> pages = _cache.Get<List<Page>>(CacheType.Pages);
            if (pages == null)
            {
                pages = _data.GetPages();
                _cache.Put(CacheType.Pages, pages);
            }
            return pages;
        }

        public List<Page> GetPublished()
        {
            return Get().Where(p => p.Published).ToList();
        }

        public List<Page> GetPagesInHeaderMenu()
        {
            return Get().Where(p => p.IncludeInHeaderMenu).ToList();
        }

        public Page Get(string id)
        {
            // The list only confirms that the id exists; the full page is then read from the data
            // layer on every call, bypassing the per-page cache. Unknown ids give null, and
            // duplicate FileIds make SingleOrDefault throw.
            Page page = Get().SingleOrDefault(p => p.FileId == id);
            if (page != null)
            {
                page = _data.Load(id);
            }
            return page;
        }

        public Page GetPublished(string id)
        {
            // Unpublished pages give null here even when the id exists; published ones come from
            // the per-page cache when present.
            Page page = Get().SingleOrDefault(p => p.Published && p.FileId == id);
            if (page != null)
            {
                page = _cache.GetPage(id);
                if (page == null)
                {
                    page = _data.Load(id);
                    _cache.PutPage(id, page);
                }
            }
            return page;
        }

        public MethodResult Create(Page item)
        {
            _data.Save(item);
            return MethodResult.CreateSuccess;
        }

        [Resolve("SiteMapComponent")]
        public MethodResult Update(string oldId, Page item)
        {
            // Throws if oldId is unknown, since Get returns null.
            Page existingPage = Get(oldId);

            // A changed FileId is a rename: the new id must be free, the stored body and flags are
            // carried over, and the old record is deleted before the new one is saved.
            if (existingPage.FileId != item.FileId)
            {
                if (Get(item.FileId) != null)
                {
                    return MethodResult.DuplicateId;
                }

                item.Body = existingPage.Body;
                item.Published = existingPage.Published;
                item.IncludeInHeaderMenu = existingPage.IncludeInHeaderMenu;

                _data.Delete(existingPage.FileId);
                _data.Save(item);

                SiteMapComponent.UpdateUrl(SiteMapType.Page, GetSiteMapUrl(oldId).Location, GetSiteMapUrl(item.FileId).Location);
            }
            else
            {
                // With the id unchanged only the title is taken from item; its other fields are
                // ignored.
                existingPage.Title = item.Title;

                _data.Save(existingPage);

                SiteMapComponent.Update(SiteMapType.Page, GetSiteMapUrl(existingPage.FileId));
            }

            return MethodResult.UpdateSuccess;
        }

        [Resolve("SiteMapComponent")]
        public MethodResult Delete(string id)
        {
            _data.Delete(id);

            SiteMapComponent.Delete(SiteMapType.Page, GetSiteMapUrl(id).Location);

            return MethodResult.DeleteSuccess;
        }


        [Resolve("SiteMapComponent")]
        public MethodResult Publish(Page page)
        {
            string previousFileId = page.FileId;
            // Delete also removes the old sitemap entry, so the later Add does not leave a stale
            // location behind.
            Delete(previousFileId);

            // Example: title "About Me" gives "AboutMe", which CreateUniqueId may turn into
            // "AboutMe-1".
            string pageName = page.Title.Replace(" ", "");
            page.FileId = CreateUniqueId(pageName);
            page.Published = true;
            Create(page);

            SiteMapComponent.Add(SiteMapType.Page, GetSiteMapUrl(page.FileId));

            return MethodResult.PublishSuccess;
        }

        [Resolve("SiteMapComponent")]
        public MethodResult Unpublish(string id)
        {
            // An unknown id makes Get return null and the next line throw.
            Page page = Get(id);
            page.Published = false;
            Save(page);

            SiteMapComponent.Delete(SiteMapType.Page, GetSiteMapUrl(id).Location);

            return MethodResult.UnpublishSuccess;
        }

        private void Save(Page page)
        {
            Create(page);
        }

        /// <summary>
        /// Tries the name itself, then appends -1, -2 and so on until the data layer reports the id
        /// unused; with "Contact" and "Contact-1" taken the result is "Contact-2".
        /// </summary>
        private string CreateUniqueId(string fileId)
        {
            if (_data.IsUniqueId(fileId))
            {
                return fileId;
            }
            else
            {
                int j = 1;
                string newFileId = fileId + "-" + j.ToString();
                while (!_data.IsUniqueId(newFileId))
                {
                    j = j + 1;
                    newFileId = fileId + "-" + j.ToString();
                }
                return newFileId;
            }
        }

        private SiteMapUrl GetSiteMapUrl(string fileId)
        {
            return new SiteMapUrl
            {
                Location = "/Page/" + fileId,
                LastModifiedTime = DateTime.UtcNow,
                Priority = 1f
            };
        }
    }
}
