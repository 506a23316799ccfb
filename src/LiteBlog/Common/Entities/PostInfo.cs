using System;
using System.Collections.Generic;

namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// What the post lists show and filter on: the post without its contents.
    /// </summary>
    public class PostInfo
    {
        public PostInfo()
        {
            Categories = new List<Category>();
            Tags = new List<Tag>();
        }

        public string FileID { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Times are in the blog's time zone.
        /// </summary>
        public DateTime Time { get; set; }
        public DateTime UpdatedTime { get; set; }
        /// <summary>
        /// The user name of the author.
        /// </summary>
        public string Author { get; set; }
        public int Views { get; set; }
        public List<Category> Categories { get; set; }
        public List<Tag> Tags { get; set; }
    }
}
