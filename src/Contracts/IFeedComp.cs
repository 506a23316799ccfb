/*
 * Returns the site feed as a SyndicationFeed from System.ServiceModel.Syndication.
 */
using System.ServiceModel.Syndication;

namespace LiteBlog.Components.Contracts
{
    public interface IFeedComp
    {
        SyndicationFeed GetFeed();
    }
}
