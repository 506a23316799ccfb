using System.Collections.Generic;
using LiteBlog.Common.Entities;

namespace LiteBlog.XmlLayer.Contracts
{
    /// <summary>
    /// The list of published posts.
    /// </summary>
    public interface IBlogData
    {
        List<PostInfo> Get();
        /// <summary>
        /// Adds the post, or replaces the one with the same FileID.
        /// </summary>
        void Save(PostInfo postInfo);
        void Delete(string fileId);
    }
}
