/*
 * Maps Stat to and from hand-built XML instead of using the XmlSerializer, storing each post's
 * FileID, Title and Views but no other PostInfo field. Load and Save are inverses for those
 * fields, so a loaded post entry carries only those three values.
 */
using System.Linq;
using System.Xml.Linq;
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    /// <summary>
    /// The counters as attributes of one Stat element, with a Feed element per period and a Post
    /// element per counted post.
    /// </summary>
    public class StatData : XmlData, IStatData
    {
        public StatData(IDataContext context) : base(context) { }

        public Stat Load()
        {
            XElement root = XElement.Load(_context.GetPath(DataStoreType.Stats));
            Stat stat = new Stat
            {
                Hits = (int)root.Attribute("Hits"),
                Visits = (int)root.Attribute("Visits"),
                ViewsThisMonth = (int)root.Attribute("ViewsThisMonth")
            };

            foreach (XElement feed in root.Elements("Feed"))
            {
                // Indexer assignment lets a repeated Key keep its last Count instead of throwing.
                stat.Feeds[(string)feed.Attribute("Key")] = (int)feed.Attribute("Count");
            }

            foreach (XElement post in root.Elements("Post"))
            {
                PostInfo postInfo = new PostInfo
                {
                    FileID = (string)post.Attribute("FileID"),
                    Title = (string)post.Attribute("Title"),
                    Views = (int)post.Attribute("Views")
                };
                // Keyed by the element's FileID attribute, whatever key the dictionary had when
                // saved.
                stat.PageVisits[postInfo.FileID] = postInfo;
            }

            return stat;
        }

        public void Save(Stat stat)
        {
            // Each post is written under post.FileID, not its dictionary key, and a null Title
            // makes XAttribute throw.
            XElement root = new XElement("Stat",
                new XAttribute("Hits", stat.Hits),
                new XAttribute("Visits", stat.Visits),
                new XAttribute("ViewsThisMonth", stat.ViewsThisMonth),
                stat.Feeds.Select(feed => new XElement("Feed",
                    new XAttribute("Key", feed.Key),
                    new XAttribute("Count", feed.Value))),
                stat.PageVisits.Values.Select(post => new XElement("Post",
                    new XAttribute("FileID", post.FileID),
                    new XAttribute("Title", post.Title),
                    new XAttribute("Views", post.Views))));

            root.Save(_context.GetPath(DataStoreType.Stats));
        }
    }
}
