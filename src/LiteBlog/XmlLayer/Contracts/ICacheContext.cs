/*
 * Supplies ASP.NET CacheDependency objects for a cache type, optionally narrowed to one item id.
 */
using LiteBlog.Components.Enums;
using System.Web.Caching;

namespace LiteBlog.XmlLayer.Contracts
{
    public interface ICacheContext
    {
        CacheDependency GetDependency(CacheType type);
        CacheDependency GetDependency(CacheType type, string id);
    }
}
