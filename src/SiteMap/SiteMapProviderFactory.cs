/*
 * Maps a sitemap type to the provider that lists its entries, passing each provider the matching
 * component taken from the given SiteMapComp; any other type gives null.
 */
using LiteBlog.Components.Enums;

namespace LiteBlog.Components.SiteMap
{
    internal class SiteMapProviderFactory
    {
        internal static ISiteMapProvider GetProvider(SiteMapComp comp, SiteMapType type)
        {
            switch (type)
            {
                case SiteMapType.Post:
                    return new PostProvider(comp.BlogComponent);
                case SiteMapType.Page:
                    return new PageProvider(comp.PageComponent);
                case SiteMapType.Category:
                    return new CategoryProvider(comp.CategoryComponent);
                case SiteMapType.Tag:
                    // Tag entries need no component.
                    return new TagProvider();
                default:
                    return null;
            }
        }
    }
}
