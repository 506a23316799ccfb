namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// A post that is not published. For a draft of a published post, FileID is that post's id.
    /// </summary>
    public class DraftPost : Post
    {
        public string DraftID { get; set; }
        public DraftType Type { get; set; }
        /// <summary>
        /// Set when the draft waits to be published at its Time.
        /// </summary>
        public bool Scheduled { get; set; }
    }
}
