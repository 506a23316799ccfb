/*
 * Builds the site's syndication feed from the 20 newest published posts and caches it under
 * CacheType.Feed. GetFeed returns the cached feed or builds and stores a new one. GetFeedInternal
 * first works out a base URL, from the settings or from the current request, then loads each post
 * in full for its content and categories. It then adds every author and every category to the
 * feed. All components come in through the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Web;
using LiteBlog.Common.Components;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Contracts;
using LiteBlog.Components.Enums;
using LiteBlog.Components.Helpers;
 
namespace LiteBlog.Components
{
    public class FeedComp : IFeedComp
    {
        private ICacheComp _cache;
 
        public FeedComp(
            ICacheComp cache, IBlogComp blogComp, IPostComp postComp,
            ICategoryComp catComp, IAuthorComp authorComp, ISettingsComp settingsComp)
        {
            this._cache = cache;
 
            this.BlogComponent = blogComp;
            this.PostComponent = postComp;
            this.CategoryComponent = catComp;
            this.AuthorComponent = authorComp;
            this.SettingsComponent = settingsComp;
        }
 
        public IBlogComp BlogComponent { get; set; }
 
        public IPostComp PostComponent { get; set; }
 
        public ICategoryComp CategoryComponent { get; set; }
 
        public IAuthorComp AuthorComponent { get; set; }
 
        public ISettingsComp SettingsComponent { get; set; }
 
        public SyndicationFeed GetFeed()
        {
            var feed = _cache.Get<SyndicationFeed>(CacheType.Feed);
            if (feed == null)
            {
                feed = GetFeedInternal();
                _cache.Put(CacheType.Feed, feed);
            }
 
            return feed;
        }
 
        private SyndicationFeed GetFeedInternal()
        {
            Settings settings = SettingsComponent.Load();
            string baseUrl = settings.Url;
 
            if (baseUrl == String.Empty)
            {
                Uri uri = HttpContext.Current.Request.Url;
                string hostUrl = uri.Scheme + "://" + uri.Host;
 
                if (!uri.IsDefaultPort)
                {
                    hostUrl = hostUrl + ":" + uri.Port.ToString();
                }
 
                string relativePath = HttpContext.Current.Request.ApplicationPath;
                baseUrl = hostUrl + relativePath;
            }
 
            // A trailing slash is added when missing, so post links join as base plus "Post/" plus
            // the file id.
            if (baseUrl.Substring(baseUrl.Length - 1, 1) != "/")
            {
                baseUrl = baseUrl + @"/";
            }
 
            // Newest first by Time, at most 20 posts.
            List<PostInfo> posts = BlogComponent.GetPublished()
                                    .OrderByDescending(pi => pi.Time)
                                    .Take(20)
                                    .ToList();
 
            List<SyndicationItem> items = new List<SyndicationItem>();
            foreach (PostInfo post in posts)
            {
                SyndicationItem item = new SyndicationItem();
                
                item.Title = SyndicationContent.CreatePlaintextContent(post.Title);
                // Both times are turned into offsets using DateTimeHelper.TimezoneOffset.
                item.PublishDate = new DateTimeOffset(post.Time, DateTimeHelper.TimezoneOffset);
                item.LastUpdatedTime = new DateTimeOffset(post.UpdatedTime, DateTimeHelper.TimezoneOffset);
 
                string postUrl = String.Format("{0}Post/{1}", baseUrl, post.FileID);
                SyndicationLink link = SyndicationLink.CreateAlternateLink(new Uri(postUrl));
                item.Links.Add(link);
 
                // Each post is loaded in full for its HTML contents and categories, one load per
                // feed item.
                Post p = PostComponent.Load(post.FileID);
                item.Content = SyndicationContent.CreateHtmlContent(p.Contents);
 
                foreach (Category cat in p.Categories)
                {
                    item.Categories.Add(new SyndicationCategory(cat.Name));
                }
 
                items.Add(item);
            }
 
            SyndicationFeed feed = new SyndicationFeed(items);
            feed.Title = SyndicationContent.CreatePlaintextContent(settings.Name);
            feed.Links.Add(SyndicationLink.CreateAlternateLink(new Uri(baseUrl)));
 
            List<Author> authors = AuthorComponent.Get();
            foreach (var author in authors)
            {
                // Each author adds a SyndicationPerson built from email, name and URL.
                feed.Authors.Add(new SyndicationPerson(author.Email, author.Name, author.Url));
            }
 
            // The feed lists every category, whether or not an included post uses it.
            List<Category> categories = CategoryComponent.Get();
            foreach (var category in categories)
            {
                feed.Categories.Add(new SyndicationCategory(category.Name));
            }
 
            return feed;
        }
    }
}
