using System;
using System.Xml.Serialization;

namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// A comment on the post whose file id is FileID.
    /// </summary>
    public class Comment
    {
        public string ID { get; set; }
        public string FileID { get; set; }
        public bool IsApproved { get; set; }
        public bool IsAuthor { get; set; }
        public string RawComment { get; set; }
        public string Text { get; set; }
        public DateTime Time { get; set; }

        [XmlIgnore]
        public string FormattedTime { get; set; }
    }
}
