using LiteBlog.Common.Entities;
using System.Collections.Generic;
using LiteBlog.Components.Enums;

namespace LiteBlog.Components.Contracts
{
    /// <summary>
    /// Published post listings and the publish/unpublish workflow between drafts and posts.
    /// </summary>
    public interface IBlogComp : IComp<PostInfo, string>
    {
        List<PostInfo> GetPostsByCategory(string catId);
        List<PostInfo> GetPostsByTag(string tagId);
        List<PostInfo> GetPostsByMonth(int year, int month);
        List<PostInfo> GetPostsByAuthor(string author);

        List<PostInfo> GetPublished();

        /// <summary>
        /// The id of the post's draft is returned through the out parameter beside the existence check.
        /// </summary>
        bool PostExists(string fileId, out string draftId);
        void DeleteAttachments(string fileId);

        MethodResult Publish(DraftPost draftPost);
        /// <summary>
        /// Returns the id of the draft created from the unpublished post.
        /// </summary>
        MethodResult Unpublish(string fileId, out string draftId);

        MethodResult PublishScheduled();
    }
}
