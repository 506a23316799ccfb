/*
 * Internal source of the SiteMapUrl entries that make up one site map.
 */
using LiteBlog.Common.Entities;
using System.Collections.Generic;

namespace LiteBlog.Components.SiteMap
{
    internal interface ISiteMapProvider
    {
        List<SiteMapUrl> GetSiteMapItems();
    }
}
