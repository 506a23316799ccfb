/*
 * Declares loading and saving a Post by file id, opening a published post as a DraftPost, and
 * deleting one attachment by document id.
 */
using LiteBlog.Common.Entities;
using LiteBlog.Components.Enums;

namespace LiteBlog.Components.Contracts
{
    public interface IPostComp
    {
        Post Load(string fileId);

        MethodResult Save(Post post);

        DraftPost EditPublished(string fileId);

        bool DeleteAttachment(string fileId, string docid);
    }
}
