/*
 * Selects which site map ISiteMapComp acts on: posts, pages, categories or tags.
 */
namespace LiteBlog.Components.Enums
{
    public enum SiteMapType
    {
        Post,
        Page,
        Category,
        Tag
    }
}
