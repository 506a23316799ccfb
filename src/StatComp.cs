using LiteBlog.XmlLayer.Contracts;
using LiteBlog.Common.Components;

using System.Web;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Enums;
using LiteBlog.Components.Contracts;

namespace LiteBlog.Components
{
    /// <summary>
    /// Keeps site statistics in ASP.NET application state under the "Stat" key and writes them
    /// through the data layer only on Save.
    /// </summary>
    public class StatComp : BaseComp<IStatData>, IStatComp
    {
        public StatComp(IStatData data, ICacheComp cache) : base(data, cache) { }

        public void IncrementFeeds()
        {
            // Assumes Load has already put the Stat into application state; a null here throws on
            // the next line.
            Stat stat = (Stat)HttpContext.Current.Application["Stat"];

            string key = Stat.GetFeedKey(DateTimeHelper.Now);
            // The first read in a period starts its feed key at 1, later reads add one. The shared
            // Stat is locked around each read-modify-write, as requests run at once.
            lock (stat)
            {
                stat.Feeds[key] = stat.Feeds.ContainsKey(key) ? stat.Feeds[key] + 1 : 1;
            }

            // The same object is written back, so the mutation is already visible.
            HttpContext.Current.Application["Stat"] = stat;
        }

        public void IncrementHits()
        {
            Stat stat = (Stat)HttpContext.Current.Application["Stat"];
            
            lock (stat)
            {
                stat.Hits++;
                // Every hit also counts toward the current month's views.
                stat.ViewsThisMonth++;
            }

            HttpContext.Current.Application["Stat"] = stat;
        }

        public void IncrementPosts(string fileId)
        {
            Stat stat = (Stat)HttpContext.Current.Application["Stat"];

            // Views are counted only for posts already registered through AddPost; unknown file
            // ids are ignored.
            lock (stat)
            {
                if (stat.PageVisits.ContainsKey(fileId))
                {
                    stat.PageVisits[fileId].Views = stat.PageVisits[fileId].Views + 1;
                }
            }

            HttpContext.Current.Application["Stat"] = stat;
        }

        public void IncrementVisits()
        {
            Stat stat = (Stat)HttpContext.Current.Application["Stat"];

            lock (stat)
            {
                stat.Visits++;
            }

            HttpContext.Current.Application["Stat"] = stat;
        }

        /// <summary>
        /// Lazily fills application state from the data layer on first use; later calls return the
        /// shared instance.
        /// </summary>
        public Stat Load()
        {
            Stat stat = (Stat)HttpContext.Current.Application["Stat"];

            if (stat == null)
            {
                stat = _data.Load();

                HttpContext.Current.Application["Stat"] = stat;
            }

            return stat;            
        }

        /// <summary>
        /// A null stat is ignored rather than saved; a shared one is locked while it is written.
        /// </summary>
        public void Save(Stat stat)
        {
            if (stat != null)
            {
                lock (stat)
                {
                    _data.Save(stat);
                }
            }
        }

        /// <summary>
        /// Registers a post for view counting; a duplicate file id keeps the existing entry and its
        /// count.
        /// </summary>
        internal void AddPost(PostInfo postInfo)
        {
            Stat stat = (Stat)HttpContext.Current.Application["Stat"];

            lock (stat)
            {
                if (!stat.PageVisits.ContainsKey(postInfo.FileID))
                {
                    stat.PageVisits.Add(postInfo.FileID, postInfo);
                }
            }

            HttpContext.Current.Application["Stat"] = stat;
        }
    }
}
