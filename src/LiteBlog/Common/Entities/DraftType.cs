namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// New is a draft of a post never published; Post is a draft of a published post.
    /// </summary>
    public enum DraftType
    {
        New,
        Post
    }
}
