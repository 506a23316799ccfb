/*
 * Maps each cache type to the data file it is built from and wraps that file in a CacheDependency,
 * so a cached entry is dropped when its file changes. Page and Post use the id to choose the file
 * for one item. Types with no mapped file get no dependency.
 */
using System;
using System.Web.Caching;
using LiteBlog.Common.Enums;
using LiteBlog.Components.Enums;
using LiteBlog.XmlLayer.Contracts;
 
namespace LiteBlog.Components.Helpers
{
    public class CacheContext : ICacheContext
    {
        private IDataContext _context;
 
        public CacheContext(IDataContext context)
        {
            this._context = context;
        }
 
        /// <summary>
        /// Overload for list-level types, which need no id.
        /// </summary>
        public CacheDependency GetDependency(CacheType type)
        {
            return this.GetDependency(type, String.Empty);
        }
 
        public CacheDependency GetDependency(CacheType type, string id)
        {
            string path = String.Empty;
 
            switch (type)
            {
                case CacheType.Archive:
                    path = _context.GetPath(DataStoreType.Archive);
                    break;
 
                // The feed is built from the published posts, so it goes when they change.
                case CacheType.Feed:
                case CacheType.Blog:
                    path = _context.GetPath(DataStoreType.Blog);
                    break;
 
                case CacheType.Categories:
                    path = _context.GetPath(DataStoreType.Categories);
                    break;
 
                case CacheType.Settings:
                    path = _context.GetPath(DataStoreType.Settings);
                    break;
 
                case CacheType.Pages:
                    path = _context.GetPath(DataStoreType.Pages);
                    break;
 
                // Single-item types pass the id so the dependency watches only that item's file.
                case CacheType.Page:
                    path = _context.GetPath(DataStoreType.Page, id);
                    break;
 
                case CacheType.Post:
                    path = _context.GetPath(DataStoreType.Post, id);
                    break;
 
                case CacheType.Comments:
                    path = _context.GetPath(DataStoreType.Comments);
                    break;
 
                case CacheType.Tags:
                    path = _context.GetPath(DataStoreType.Tags);
                    break;
                default:
                    break;
            }
 
            // A type left unmapped, which falls through to the default case, yields null, meaning
            // no file dependency.
            if (String.IsNullOrEmpty(path))
            {
                return null;
            }
 
            return new CacheDependency(path);
        }
    }
}
