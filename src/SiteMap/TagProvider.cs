/*
 * Supplies site map URLs for tags; GetSiteMapItems returns a new, empty list on every call, so the
 * tag map lists nothing.
 */
using System.Collections.Generic;
using LiteBlog.Common.Entities;

using LiteBlog.Components.Enums;
using LiteBlog.Common.Components;

namespace LiteBlog.Components.SiteMap
{
    internal class TagProvider : ISiteMapProvider
    {
        public List<SiteMapUrl> GetSiteMapItems()
        {
            return new List<SiteMapUrl>();
        }
    }
}
