/*
 * Serves comments from a cached list and passes every write to the data layer. Get() fills the
 * cache from the data layer on a miss, and the approved, unapproved and by-id lookups filter that
 * list. Create and Update both store Text as the HTML-encoded RawComment. Create also reads the
 * settings to decide whether the new comment is approved at once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using LiteBlog.Common.Components;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Contracts;
using LiteBlog.Components.Enums;
using LiteBlog.Components.Helpers;
using LiteBlog.XmlLayer.Contracts;
 
namespace LiteBlog.Components
{
    public class CommentComp : BaseComp<ICommentData>, ICommentComp
    {
        public CommentComp(ICommentData data, ICacheComp cache) : base(data, cache) { }
 
        public SettingsComp SettingsComponent { get; set; }
 
        #region ICommentComp Members
        public List<Comment> Get()
        {
            var comments = _cache.Get<List<Comment>>(CacheType.Comments);
            if (comments == null)
            {
                comments = _data.Get();
                _cache.Put(CacheType.Comments, comments);
            }
 
            return comments;
        }
 
        public List<Comment> GetUnapproved()
        {
            return Get().Where(c => !c.IsApproved).ToList();
        }
 
        public List<Comment> GetApproved()
        {
            return Get().Where(c => c.IsApproved).ToList();
        }
 
        public Comment Get(string id)
        {
            // Returns null when no comment has the id.
            return Get().SingleOrDefault(c => c.ID == id);
        }
 
        /// <summary>
        /// SettingsComponent must be available here, because moderation is read from the loaded
        /// settings.
        /// </summary>
        [Resolve("SettingsComponent")]
        public MethodResult Create(Comment comment)
        {
            bool moderate = SettingsComponent.Load().CommentModeration;
 
            // The stored text is the raw input, HTML-encoded for display.
            comment.Text = HttpUtility.HtmlEncode(comment.RawComment);
            // With moderation off every comment is approved at once; with it on, only the author's
            // own comments are, and every other comment waits for approval.
            comment.IsApproved = !moderate || comment.IsAuthor;
 
            _data.Create(comment);
 
            // Pending tells the caller the comment is stored but waits for approval.
            if (!comment.IsApproved)
            {
                return MethodResult.Pending;
            }
 
            return MethodResult.CreateSuccess;
        }
 
        public MethodResult Update(string oldId, Comment comment)
        {
            // Text is rebuilt from RawComment, so an edit is encoded the same way as a new
            // comment.
            comment.Text = HttpUtility.HtmlEncode(comment.RawComment);
            _data.Update(oldId, comment);
 
            return MethodResult.UpdateSuccess;
        }
 
        public MethodResult Delete(string id)
        {
            _data.Delete(id);
            return MethodResult.DeleteSuccess;
        }
 
        /// <summary>
        /// Approve and Reject return fixed success codes, and the data layer's outcome is not
        /// passed back.
        /// </summary>
        public MethodResult Approve(string id)
        {
            _data.Approve(id);
            return MethodResult.ApproveSuccess;
        }
 
        public MethodResult Reject(string id)
        {
            _data.Reject(id);
            return MethodResult.RejectSuccess;
        }
        #endregion
    }
}
