using System.Collections.Generic;
using System.Xml.Serialization;

namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// A whole post. Its comments come from the comment store, not from the post's own file.
    /// </summary>
    [XmlInclude(typeof(DraftPost))]
    public class Post : PostInfo
    {
        public Post()
        {
            Comments = new List<Comment>();
            Documents = new List<Document>();
        }

        public string Contents { get; set; }

        [XmlIgnore]
        public string HighlightedContents { get; set; }

        [XmlIgnore]
        public string FormattedTime { get; set; }

        [XmlIgnore]
        public List<Comment> Comments { get; set; }

        public List<Document> Documents { get; set; }
    }
}
