/*
 * Extends string-keyed Comment CRUD with approving or rejecting one comment by id, and listing
 * approved or unapproved comments.
 */
using LiteBlog.Common.Entities;
using LiteBlog.Components.Enums;
using System.Collections.Generic;

namespace LiteBlog.Components.Contracts
{
    public interface ICommentComp : IComp<Comment, string>
    {
        MethodResult Approve(string id);
        MethodResult Reject(string id);

        List<Comment> GetApproved();
        List<Comment> GetUnapproved();
    }
}
