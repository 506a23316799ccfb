/*
 * Kinds of cached data; ICacheComp and ICacheContext select entries by these values.
 */
namespace LiteBlog.Components.Enums
{
    public enum CacheType
    {
        Blog,
        Categories,
        Archive,
        Post,
        Pages,
        Page,
        Comments,
        Feed,
        Settings,
        Tags,
        Wurfl
    }
}
