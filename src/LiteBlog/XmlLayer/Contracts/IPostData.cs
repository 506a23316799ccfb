using System.Collections.Generic;
using LiteBlog.Common.Entities;

namespace LiteBlog.XmlLayer.Contracts
{
    /// <summary>
    /// Posts and drafts, one file each; a draft is kept under its DraftID.
    /// </summary>
    public interface IPostData
    {
        /// <summary>
        /// A Post, or a DraftPost for a draft id, with its approved comments.
        /// </summary>
        Post Load(string id);
        void Save(Post post);
        DraftPost Create(string title);
        /// <summary>
        /// Changes the title and the times of a published post.
        /// </summary>
        void Update(PostInfo postInfo);
        void Delete(string fileId);

        /// <summary>
        /// Turns the draft into a post and returns the post's file id.
        /// </summary>
        string Publish(DraftPost draftPost);
        /// <summary>
        /// Turns the post into a new draft and returns the draft's id.
        /// </summary>
        string Unpublish(string fileId);

        /// <summary>
        /// The id of the draft of a published post, or an empty string when it has none.
        /// </summary>
        string GetDraftIdIfDraftExistsForPublishedPost(string fileId);
        DraftPost EditPublished(string fileId);

        List<DraftPost> GetScheduled();
    }
}
