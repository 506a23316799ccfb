/*
 * Contract for a component whose work is started by one Run call.
 */
namespace LiteBlog.Components.Contracts
{
    public interface IServiceComp
    {
        void Run();
    }
}
