/*
 * Supplies the post sitemap from BlogComp.Get, one entry per item at "/Post/" plus its FileID,
 * using the item's own Time as the last-modified value.
 */
using System.Collections.Generic;
using System.Linq;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Enums;

namespace LiteBlog.Components.SiteMap
{
    internal class PostProvider : ISiteMapProvider
    {
        private BlogComp BlogComponent { get; set; }

        internal PostProvider(BlogComp blogComponent)
        {
            BlogComponent = blogComponent;
        }

        public List<SiteMapUrl> GetSiteMapItems()
        {
            return BlogComponent.Get().Select(postInfo => new SiteMapUrl { Location = "/Post/" + postInfo.FileID, LastModifiedTime = postInfo.Time }).ToList();
        }
    }
}
