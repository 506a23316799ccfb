/*
 * Declares site map upkeep per SiteMapType: generating a whole map, and adding, updating, changing
 * the address of or deleting single URLs, each reporting a bool.
 */
using LiteBlog.Common.Entities;

namespace LiteBlog.Components.Contracts
{
    using Enums;
    public interface ISiteMapComp
    {
        bool Generate(SiteMapType type);

        bool Add(SiteMapType type, SiteMapUrl url);

        bool Update(SiteMapType type, SiteMapUrl url);
        bool UpdateUrl(SiteMapType type, string oldUrl, string newUrl);

        bool Delete(SiteMapType type, string location);
    }
}
