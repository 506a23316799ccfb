/*
 * Tag contract adding nothing beyond IComp<Tag, string>.
 */
using LiteBlog.Common.Entities;

namespace LiteBlog.Components.Contracts
{
    public interface ITagComp : IComp<Tag, string>
    {
    }
}
