/*
 * Loads and saves all site counters as one Stat object.
 */
using LiteBlog.Common.Entities;

namespace LiteBlog.XmlLayer.Contracts
{
    public interface IStatData
    {
        Stat Load();
        void Save(Stat stat);
    }
}
