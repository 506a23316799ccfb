/*
 * Stores the published post list as one Blog file keyed by FileID, with Get and Delete inherited
 * from ListData.
 */
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    public class BlogData : ListData<PostInfo>, IBlogData
    {
        public BlogData(IDataContext context)
            : base(context, DataStoreType.Blog, post => post.FileID)
        {
        }

        public void Save(PostInfo postInfo)
        {
            Put(postInfo.FileID, postInfo);
        }
    }
}
