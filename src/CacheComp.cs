using System.Web;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Contracts;
using LiteBlog.Components.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.Components
{
    /// <summary>
    /// Keeps entries in the application's cache, each with the dependency that the cache context
    /// gives its type, so that an entry is dropped when the store behind it changes.
    /// </summary>
    public class CacheComp : ICacheComp
    {
        private ICacheContext _context;

        public CacheComp(ICacheContext context)
        {
            this._context = context;
        }

        public T Get<T>(CacheType type) where T : class
        {
            return HttpRuntime.Cache[type.ToString()] as T;
        }

        public Post GetPost(string fileId)
        {
            return HttpRuntime.Cache[GetKey(CacheType.Post, fileId)] as Post;
        }

        public Page GetPage(string fileId)
        {
            return HttpRuntime.Cache[GetKey(CacheType.Page, fileId)] as Page;
        }

        public void Put(CacheType type, object value)
        {
            HttpRuntime.Cache.Insert(type.ToString(), value, _context.GetDependency(type));
        }

        public void PutPost(string fileID, Post post)
        {
            HttpRuntime.Cache.Insert(GetKey(CacheType.Post, fileID), post, _context.GetDependency(CacheType.Post, fileID));
        }

        public void PutPage(string fileId, Page page)
        {
            HttpRuntime.Cache.Insert(GetKey(CacheType.Page, fileId), page, _context.GetDependency(CacheType.Page, fileId));
        }

        private static string GetKey(CacheType type, string id)
        {
            return type + "/" + id;
        }
    }
}
