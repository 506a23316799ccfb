/*
 * Declares a typed cache where whole collections are read and written by CacheType, while single
 * posts and pages are keyed by file id.
 */
using LiteBlog.Common.Entities;
using LiteBlog.Components.Enums;

namespace LiteBlog.Components.Contracts
{
    public interface ICacheComp
    {
        T Get<T>(CacheType type) where T : class;

        Post GetPost(string fileId);
        Page GetPage(string fileId);

        void Put(CacheType type, object value);

        void PutPost(string fileID, Post post);
        void PutPage(string fileId, Page page);
    }
}
