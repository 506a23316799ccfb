using System.Collections.Generic;
using LiteBlog.Common.Entities;

namespace LiteBlog.XmlLayer.Contracts
{
    public interface ICommentData
    {
        List<Comment> Get();
        /// <summary>
        /// Gives the comment its id and time.
        /// </summary>
        void Create(Comment comment);
        void Update(string oldId, Comment comment);
        void Delete(string id);

        void Approve(string id);
        void Reject(string id);
    }
}
