using System;
using System.Collections.Generic;

namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// Site counters. Feeds counts feed reads per month; PageVisits holds the views per post file id.
    /// </summary>
    public class Stat
    {
        public Stat()
        {
            Feeds = new Dictionary<string, int>();
            PageVisits = new Dictionary<string, PostInfo>();
        }

        public int Hits { get; set; }
        public int Visits { get; set; }
        public int ViewsThisMonth { get; set; }
        public Dictionary<string, int> Feeds { get; set; }
        public Dictionary<string, PostInfo> PageVisits { get; set; }

        public static string GetFeedKey(DateTime time)
        {
            return time.ToString("yyyy-MM");
        }
    }
}
