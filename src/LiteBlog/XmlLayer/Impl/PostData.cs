/*
 * Keeps posts and drafts as separate files in one Post folder: a post under its FileID, a draft
 * under its DraftID. Publishing copies a draft into a plain Post and deletes the draft file;
 * unpublishing and editing copy a post into a new draft. Drafts are found by reading every file in
 * the folder and keeping those read back as DraftPost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LiteBlog.Common.Components;
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    /// <summary>
    /// Posts and drafts share the Post store: a post under its file id, a draft under its draft id.
    /// </summary>
    public class PostData : XmlData, IPostData
    {
        public PostData(IDataContext context) : base(context) { }

        /// <summary>
        /// Categories are taken as the category store has them now, so a renamed one shows its new
        /// name.
        /// </summary>
        public Post Load(string id)
        {
            Post post = Read<Post>(GetPath(id));
            // Reads the whole comment file and keeps only approved comments for this id.
            post.Comments = new CommentData(_context).Get()
                                .Where(c => c.FileID == id && c.IsApproved)
                                .ToList();

            List<Category> categories = new CategoryData(_context).Get();
            // A category missing from the store keeps its saved form; SingleOrDefault throws if a
            // CatID is stored twice.
            post.Categories = post.Categories
                                .Select(c => categories.SingleOrDefault(stored => stored.CatID == c.CatID) ?? c)
                                .ToList();
            return post;
        }

        public void Save(Post post)
        {
            DraftPost draft = post as DraftPost;
            Write<Post>(GetPath(draft == null ? post.FileID : draft.DraftID), post);
        }

        public DraftPost Create(string title)
        {
            DraftPost draft = new DraftPost
            {
                DraftID = Guid.NewGuid().ToString("N"),
                Title = title,
                Contents = String.Empty,
                Time = DateTimeHelper.Now,
                UpdatedTime = DateTimeHelper.Now
            };
            Save(draft);
            return draft;
        }

        public void Update(PostInfo postInfo)
        {
            // Every field not set here keeps its stored value.
            Post post = Read<Post>(GetPath(postInfo.FileID));
            post.Title = postInfo.Title;
            post.Time = postInfo.Time;
            post.UpdatedTime = postInfo.UpdatedTime;
            Save(post);
        }

        public void Delete(string fileId)
        {
            File.Delete(GetPath(fileId));
        }

        /// <summary>
        /// A draft of a published post goes back to that post's file; any other draft gets a file
        /// id made from its title, with "-1", "-2" when taken.
        /// </summary>
        public string Publish(DraftPost draftPost)
        {
            string fileId = draftPost.FileID;
            // A draft from EditPublished keeps the post's FileID, so publishing it overwrites that
            // post.
            if (draftPost.Type != DraftType.Post)
            {
                // Runs of non-alphanumeric characters become one hyphen and edge hyphens go:
                // "Hello, World!" gives "Hello-World".
                string name = Regex.Replace(draftPost.Title, "[^A-Za-z0-9]+", "-").Trim('-');
                fileId = name;
                // If Hello-World and Hello-World-1 exist, the result is Hello-World-2; a title
                // with no letters or digits gives an empty name.
                for (int index = 1; File.Exists(GetPath(fileId)); index++)
                {
                    fileId = name + "-" + index;
                }
            }

            // Copy carries only the listed fields, so the saved object is a plain Post.
            Post post = Copy<Post>(draftPost);
            post.FileID = fileId;
            File.Delete(GetPath(draftPost.DraftID));
            Save(post);
            return fileId;
        }

        public string Unpublish(string fileId)
        {
            // Typed New, so publishing it takes an id from its title, not the old FileID.
            DraftPost draft = CreateDraft(fileId, DraftType.New);
            // The draft is written before the post file is deleted, so a failure in between keeps
            // the post.
            File.Delete(GetPath(fileId));
            return draft.DraftID;
        }

        public string GetDraftIdIfDraftExistsForPublishedPost(string fileId)
        {
            // With several drafts of one post, the first in the folder listing wins.
            return GetDrafts().Where(d => d.Type == DraftType.Post && d.FileID == fileId)
                              .Select(d => d.DraftID)
                              .FirstOrDefault() ?? String.Empty;
        }

        public DraftPost EditPublished(string fileId)
        {
            return CreateDraft(fileId, DraftType.Post);
        }

        public List<DraftPost> GetScheduled()
        {
            return GetDrafts().Where(d => d.Scheduled).ToList();
        }

        private DraftPost CreateDraft(string fileId, DraftType type)
        {
            DraftPost draft = Copy<DraftPost>(Read<Post>(GetPath(fileId)));
            draft.DraftID = Guid.NewGuid().ToString("N");
            draft.Type = type;
            Save(draft);
            return draft;
        }

        private IEnumerable<DraftPost> GetDrafts()
        {
            // An empty id gives the folder plus ".xml"; GetDirectoryName leaves just the folder.
            string folder = Path.GetDirectoryName(GetPath(String.Empty));
            // Without this, GetFiles would throw before the first post is saved.
            Directory.CreateDirectory(folder);
            return Directory.GetFiles(folder, "*.xml").Select(path => Read<Post>(path)).OfType<DraftPost>();
        }

        private string GetPath(string id)
        {
            return _context.GetPath(DataStoreType.Post, id);
        }

        private static T Copy<T>(Post post) where T : Post, new()
        {
            return new T
            {
                FileID = post.FileID,
                Title = post.Title,
                Time = post.Time,
                UpdatedTime = post.UpdatedTime,
                Author = post.Author,
                Contents = post.Contents,
                Categories = post.Categories,
                Tags = post.Tags,
                Documents = post.Documents
            };
        }
    }
}
