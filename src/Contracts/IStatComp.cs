/*
 * Declares loading and saving site statistics and counting hits, visits, feed reads and views of
 * one post.
 */
using LiteBlog.Common.Entities;

namespace LiteBlog.Components.Contracts
{
    public interface IStatComp
    {
        Stat Load();
        void Save(Stat stat);

        void IncrementHits();
        void IncrementVisits();
        void IncrementFeeds();

        void IncrementPosts(string fileId);
    }
}
