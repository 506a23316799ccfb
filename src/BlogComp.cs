using System;
using System.Collections.Generic;
using System.Linq;
using LiteBlog.Common.Components;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Contracts;
using LiteBlog.Components.Enums;
using LiteBlog.Components.Helpers;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.Components
{
    /// <summary>
    /// The published posts, and the moves of a post between draft and published that keep the
    /// category and tag counts, the stats, the sitemap and the attachments in step.
    /// </summary>
    public class BlogComp : BaseComp<IBlogData>, IBlogComp
    {
        public BlogComp(IBlogData data, ICacheComp cache) : base(data, cache) { }

        /// <summary>
        /// For ServiceComp, which makes a job's class with Activator.CreateInstance: takes the
        /// parts of the application's BlogComp.
        /// </summary>
        public BlogComp() : this(ComponentFactory.BlogComponent) { }

        private BlogComp(BlogComp blog) : base(blog._data, blog._cache)
        {
            PostComponent = blog.PostComponent;
            CategoryComponent = blog.CategoryComponent;
            TagComponent = blog.TagComponent;
            SiteMapComponent = blog.SiteMapComponent;
            StatComponent = blog.StatComponent;
            DocumentComponent = blog.DocumentComponent;
        }

        public PostComp PostComponent { get; set; }

        public CategoryComp CategoryComponent { get; set; }

        public TagComp TagComponent { get; set; }

        public SiteMapComp SiteMapComponent { get; set; }

        public StatComp StatComponent { get; set; }

        public DocumentComp DocumentComponent { get; set; }

        public List<PostInfo> Get()
        {
            var posts = _cache.Get<List<PostInfo>>(CacheType.Blog);
            if (posts == null)
            {
                posts = _data.Get();
                _cache.Put(CacheType.Blog, posts);
            }

            return posts;
        }

        public PostInfo Get(string id)
        {
            return Get().SingleOrDefault(post => post.FileID == id);
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public List<PostInfo> GetPublished()
        {
            return Get().OrderByDescending(post => post.Time).ToList();
        }

        public List<PostInfo> GetPostsByCategory(string catId)
        {
            return GetPublished().Where(post => post.Categories.Any(c => c.CatID == catId)).ToList();
        }

        public List<PostInfo> GetPostsByTag(string tagId)
        {
            return GetPublished().Where(post => post.Tags.Any(t => t.TagId == tagId)).ToList();
        }

        public List<PostInfo> GetPostsByMonth(int year, int month)
        {
            return GetPublished().Where(post => post.Time.Year == year && post.Time.Month == month).ToList();
        }

        public List<PostInfo> GetPostsByAuthor(string author)
        {
            return GetPublished().Where(post => post.Author == author).ToList();
        }

        /// <summary>
        /// Makes a draft with the item's title and gives its id back in item.FileID.
        /// </summary>
        public MethodResult Create(PostInfo item)
        {
            string draftId;
            PostComponent.Create(item.Title, out draftId);
            item.FileID = draftId;
            return MethodResult.CreateSuccess;
        }

        /// <summary>
        /// Changes the title and time of a published post.
        /// </summary>
        public MethodResult Update(string oldId, PostInfo item)
        {
            PostInfo post = Get(oldId);
            if (post == null)
            {
                return MethodResult.NotFound;
            }

            post.Title = item.Title;
            post.Time = item.Time;
            post.UpdatedTime = DateTimeHelper.Now;
            PostComponent.Update(post);
            _data.Save(post);

            SiteMapComponent.Update(SiteMapType.Post, GetSiteMapUrl(oldId));
            return MethodResult.UpdateSuccess;
        }

        /// <summary>
        /// Deletes a post or a draft, with the documents that no other version of it lists.
        /// </summary>
        public MethodResult Delete(string id)
        {
            DeleteAttachments(id);

            PostInfo post = Get(id);
            if (post != null)
            {
                Decrement(post);
                _data.Delete(id);
                SiteMapComponent.Delete(SiteMapType.Post, GetSiteMapUrl(id).Location);
            }

            PostComponent.Delete(id);
            return MethodResult.DeleteSuccess;
        }

        /// <summary>
        /// True when the post is published; draftId is the id of its draft, or empty when it has
        /// none.
        /// </summary>
        public bool PostExists(string fileId, out string draftId)
        {
            draftId = String.Empty;
            if (PostComponent.CheckIfDraftExistsForPublishedPost(fileId))
            {
                draftId = PostComponent.GetDraftForPublishedPost(fileId).DraftID;
            }

            return Get(fileId) != null;
        }

        /// <summary>
        /// Removes the documents of the post or draft that its other version does not list: the
        /// draft of a published post, or the published post of such a draft.
        /// </summary>
        public void DeleteAttachments(string fileId)
        {
            Post post = PostComponent.Load(fileId);
            DraftPost draft = post as DraftPost;
            Post other = (draft != null && draft.Type == DraftType.Post) ?
                            PostComponent.Load(draft.FileID) :
                            PostComponent.GetDraftForPublishedPost(fileId);

            DocumentHelper.DeleteAttachments(DocumentComponent, other ?? new Post(), post);
        }

        /// <summary>
        /// A draft whose time is still to come is kept as a scheduled draft and gives Pending;
        /// PublishScheduled publishes it once that time has passed.
        /// </summary>
        public MethodResult Publish(DraftPost draftPost)
        {
            if (draftPost.Time > DateTimeHelper.Now)
            {
                draftPost.Scheduled = true;
                PostComponent.Save(draftPost);
                return MethodResult.Pending;
            }

            PostInfo old = draftPost.Type == DraftType.Post ? Get(draftPost.FileID) : null;
            Post oldPost = old == null ? null : PostComponent.Load(old.FileID);

            draftPost.Scheduled = false;
            draftPost.UpdatedTime = DateTimeHelper.Now;
            PostComponent.Publish(draftPost);

            PostInfo post = new PostInfo
            {
                FileID = draftPost.FileID,
                Title = draftPost.Title,
                Time = draftPost.Time,
                UpdatedTime = draftPost.UpdatedTime,
                Author = draftPost.Author,
                Categories = draftPost.Categories,
                Tags = draftPost.Tags
            };

            if (old == null)
            {
                SiteMapComponent.Add(SiteMapType.Post, GetSiteMapUrl(post.FileID));
            }
            else
            {
                Decrement(old);
                DocumentHelper.DeleteAttachments(DocumentComponent, draftPost, oldPost);
                SiteMapComponent.Update(SiteMapType.Post, GetSiteMapUrl(post.FileID));
            }

            Increment(post);
            _data.Save(post);

            StatComponent.Load();
            StatComponent.AddPost(post);
            return MethodResult.PublishSuccess;
        }

        public MethodResult Unpublish(string fileId, out string draftId)
        {
            PostInfo post = Get(fileId);
            draftId = PostComponent.Unpublish(fileId);

            Decrement(post);
            _data.Delete(fileId);
            SiteMapComponent.Delete(SiteMapType.Post, GetSiteMapUrl(fileId).Location);
            return MethodResult.UnpublishSuccess;
        }

        /// <summary>
        /// Publishes the scheduled drafts whose time has come; a job that ServiceComp runs.
        /// </summary>
        public MethodResult PublishScheduled()
        {
            foreach (DraftPost draft in PostComponent.GetScheduled().Where(d => d.Time <= DateTimeHelper.Now))
            {
                Publish(draft);
            }

            return MethodResult.PublishSuccess;
        }

        /// <summary>
        /// Moves the posts of a category to another; an empty newCatId takes it off them.
        /// </summary>
        internal void ChangeCategory(string oldCatId, string newCatId)
        {
            Change(GetPostsByCategory(oldCatId), post =>
            {
                PostComponent.ChangeCategory(post.FileID, oldCatId, newCatId);
                post.Categories.RemoveAll(c => c.CatID == oldCatId);
                if (!String.IsNullOrEmpty(newCatId))
                {
                    post.Categories.Add(new Category { CatID = newCatId });
                }
            });
        }

        internal void ChangeTag(string oldTagId, Tag newTag)
        {
            Change(GetPostsByTag(oldTagId), post =>
            {
                Post whole = PostComponent.Load(post.FileID);
                foreach (PostInfo changed in new[] { whole, post })
                {
                    changed.Tags.RemoveAll(t => t.TagId == oldTagId);
                    if (newTag != null)
                    {
                        changed.Tags.Add(newTag);
                    }
                }

                PostComponent.Save(whole);
            });
        }

        internal void ChangeAuthor(string oldAuthor, string newAuthor)
        {
            Change(GetPostsByAuthor(oldAuthor), post =>
            {
                PostComponent.ChangeAuthor(post.FileID, oldAuthor, newAuthor);
                post.Author = newAuthor;
            });
        }

        private void Change(List<PostInfo> posts, Action<PostInfo> change)
        {
            foreach (PostInfo post in posts)
            {
                change(post);
                _data.Save(post);
            }
        }

        private void Increment(PostInfo post)
        {
            post.Categories.ForEach(c => CategoryComponent.Increment(c.CatID));
            post.Tags.ForEach(t => TagComponent.Increment(t.TagId));
        }

        private void Decrement(PostInfo post)
        {
            post.Categories.ForEach(c => CategoryComponent.Decrement(c.CatID));
            post.Tags.ForEach(t => TagComponent.Decrement(t.TagId));
        }

        private SiteMapUrl GetSiteMapUrl(string fileId)
        {
            return new SiteMapUrl
            {
                Location = "/Post/" + fileId,
                LastModifiedTime = DateTime.UtcNow
            };
        }
    }
}
