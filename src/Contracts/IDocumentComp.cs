/*
 * Gets a new Document by id, and removes or clones one by id, each reporting a bool.
 */
using LiteBlog.Common.Entities;

namespace LiteBlog.Components.Contracts
{
    public interface IDocumentComp
    {
        Document GetNew(string id);
        bool Remove(string id);
        bool Clone(string id);
    }
}
