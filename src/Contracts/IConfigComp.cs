/*
 * Exposes a settable data path plus read-only document path and document virtual path.
 */
namespace LiteBlog.Components.Contracts
{
    public interface IConfigComp
    {
        string DataPath { get; set; }
        string DocumentPath { get; }
        string DocumentVirtualPath { get; }
    }
}
