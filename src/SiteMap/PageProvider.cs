/*
 * Supplies the page sitemap from PageComp.GetPublished, using the same "/Page/" plus FileId
 * location as PageComp.GetSiteMapUrl, so the Update and Delete calls PageComp makes later find
 * entries created here by matching that location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Enums;
using LiteBlog.Common.Enums;

namespace LiteBlog.Components.SiteMap
{
    internal class PageProvider : ISiteMapProvider
    {
        private PageComp PageComponent { get; set; }

        internal PageProvider(PageComp pageComponent)
        {
            PageComponent = pageComponent;
        }

        public List<SiteMapUrl> GetSiteMapItems()
        {
            // Lists the published pages, with priority 1.
            return PageComponent.GetPublished()
                                .Select(page => new SiteMapUrl
                                {
                                    Location = "/Page/" + page.FileId,
                                    LastModifiedTime = DateTime.UtcNow,
                                    Priority = 1f
                                })
                                .ToList();
        }
    }
}
