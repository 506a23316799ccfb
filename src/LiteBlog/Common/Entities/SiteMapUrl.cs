using System;

namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// One sitemap entry; Location is relative to the application's address.
    /// </summary>
    public class SiteMapUrl
    {
        public SiteMapUrl()
        {
            Priority = 0.5f;
        }

        public string Location { get; set; }
        public DateTime LastModifiedTime { get; set; }
        public float Priority { get; set; }
    }
}
