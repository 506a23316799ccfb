/*
 * Keeps all comments in one Comments file keyed by ID; approving or rejecting sets IsApproved,
 * which PostData.Load filters on.
 */
using System;
using LiteBlog.Common.Components;
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    public class CommentData : ListData<Comment>, ICommentData
    {
        public CommentData(IDataContext context)
            : base(context, DataStoreType.Comments, comment => comment.ID)
        {
        }

        public void Create(Comment comment)
        {
            // Any ID the caller set is overwritten; "N" gives 32 hex digits with no hyphens, so
            // Put adds rather than replaces.
            comment.ID = Guid.NewGuid().ToString("N");
            comment.Time = DateTimeHelper.Now;
            Put(comment.ID, comment);
        }

        public void Update(string oldId, Comment comment)
        {
            // The stored comment is replaced whole, with the ID and Time the argument carries.
            Put(oldId, comment);
        }

        public void Approve(string id)
        {
            Change(id, comment => comment.IsApproved = true);
        }

        public void Reject(string id)
        {
            Change(id, comment => comment.IsApproved = false);
        }
    }
}
