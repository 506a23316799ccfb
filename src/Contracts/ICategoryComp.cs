/*
 * Category contract adding nothing beyond IComp<Category, string>.
 */
using LiteBlog.Common.Entities;

namespace LiteBlog.Components.Contracts
{
    public interface ICategoryComp : IComp<Category, string>
    {
    }
}
