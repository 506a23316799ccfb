/*
 * Coordinates blog posts and their drafts over the post data layer. Load is the read path the
 * draft helpers use too: on a cache miss it reads the post, fills its display fields (formatted
 * times and highlighted contents) and stores it in the per-post cache, so later hits skip that
 * work. Writes go straight to the data layer, and the methods here never touch the post cache.
 * ChangeAuthor and ChangeCategory read through the data layer directly, bypassing Load.
 */
using LiteBlog.XmlLayer.Contracts;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using LiteBlog.Components.Helpers;
using LiteBlog.Components.Contracts;
using System.Globalization;

namespace LiteBlog.Components
{
    public class PostComp : BaseComp<IPostData>, IPostComp
    {
        public PostComp(IPostData data, ICacheComp cache) : base (data,cache) { }

        public CategoryComp CategoryComponent { get; set; }

        public Post Load(string fileId)
        {
            Post post = _cache.GetPost(fileId);
            if (post == null)
            {
                post = _data.Load(fileId);
                // Dates use ConfigComp.DateFormat with the invariant culture, so month and day
                // names do not vary with the server's culture.
                post.FormattedTime = post.Time.ToString(ConfigComp.DateFormat, CultureInfo.InvariantCulture);
                post.HighlightedContents = SyntaxHighlighter.Highlight(post.Contents);
                // Format the comments
                foreach(Comment c in post.Comments)
	            {
		            c.FormattedTime = c.Time.ToString(ConfigComp.DateFormat, CultureInfo.InvariantCulture);
	            }
                _cache.PutPost(fileId, post);
            }
            return post;
        }

        public MethodResult Save(Post post)
        {
            _data.Save(post);
            return MethodResult.SaveSuccess;
        }

        internal void ChangeAuthor(string fileID, string oldAuthor, string newAuthor)
        {
            Post post = _data.Load(fileID);
            post.Author = newAuthor;
            _data.Save(post);
        }

        internal void ChangeCategory(string fileID, string oldCatId, string newCatId)
        {
            Post post = _data.Load(fileID);
            Category category = post.Categories.SingleOrDefault(c=>c.CatID == oldCatId);
            post.Categories.Remove(category);

            // An empty newCatId only removes the old category from the post.
            if (!string.IsNullOrEmpty(newCatId))
            {
                // During CategoryComp.Update the new id is not stored yet; the data layer gives the
                // category its name when the post is loaded.
                Category newCategory = CategoryComponent.Get(newCatId) ?? new Category { CatID = newCatId };
                post.Categories.Add(newCategory);
            }
            _data.Save(post);
        }

        internal void Create(string title, out string draftId)
        {
            DraftPost post = _data.Create(title);
            draftId = post.DraftID;
        }

        internal void Update(PostInfo postInfo)
        {
            _data.Update(postInfo);
        }

        internal void Delete(string fileId)
        {
            _data.Delete(fileId);
        }

        internal void Publish(DraftPost post)
        {
            // The data layer returns the published file id, which is written back onto the passed
            // draft for the caller.
            post.FileID = _data.Publish(post);
        }

        internal string Unpublish(string fileId)
        {
            return _data.Unpublish(fileId);                        
        }

        internal List<DraftPost> GetScheduled()
        {
            return _data.GetScheduled();
        }

        internal bool CheckIfDraftExistsForPublishedPost(string fileId)
        {
            // This method will look for a draft only when the 'fileId' passed belongs to a published post
            return _data.GetDraftIdIfDraftExistsForPublishedPost(fileId) != string.Empty;
        }

        internal DraftPost GetDraftForPublishedPost(string fileId)
        {
            // Stays null when the published post has no draft.
            DraftPost draft = null;
            string draftId = _data.GetDraftIdIfDraftExistsForPublishedPost(fileId);
            if (!string.IsNullOrEmpty(draftId))
            {
                draft = LoadDraft(draftId);
            }
            return draft;
        }

        public DraftPost EditPublished(string fileId)
        {
            // An existing draft is reused rather than creating a second draft of the same
            // published post.
            string draftId = _data.GetDraftIdIfDraftExistsForPublishedPost(fileId);

            DraftPost draftPost;
            if (string.IsNullOrEmpty(draftId))
            {
                draftPost = _data.EditPublished(fileId);
            }
            else
            {
                draftPost = LoadDraft(draftId);
            }
            return draftPost;
        }

        public bool DeleteAttachment(string fileId, string docid)
        {
            // Goes through Load, so the draft may come from the post cache; it is saved even when
            // no document has docid. The result is true for any draft whose Type is not
            // DraftType.Post.
            DraftPost post = LoadDraft(fileId);
            //delete from draft object
            Document doc = post.Documents.SingleOrDefault(d => d.Id == docid);
            if (doc != null)
            {
                post.Documents.Remove(doc);
            }
            Save(post);
            return post.Type != DraftType.Post;
        }

        private DraftPost LoadDraft(string fileId)
        {
            // The cast throws InvalidCastException when the loaded post is not a DraftPost.
            return (DraftPost)Load(fileId);
        }

        private void SaveDraft(Post post)
        {
            DraftPost draftPost = (DraftPost)post;
            // A null post reaches this throw; a post that is not a DraftPost fails earlier at the
            // cast.
            if (draftPost == null)
            {
                throw new InvalidOperationException();
            }
            Save(draftPost);
        }
    }
}
