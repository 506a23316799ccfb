namespace LiteBlog.Common.Enums
{
    /// <summary>
    /// The stores of the data layer. Page and Post keep one file per id; the others one file each.
    /// </summary>
    public enum DataStoreType
    {
        Archive,
        Blog,
        Categories,
        Settings,
        Pages,
        Page,
        Post,
        Comments,
        Tags,
        Stats,
        Services,
        Authors
    }
}
