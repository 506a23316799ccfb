using LiteBlog.Components.Contracts;

namespace LiteBlog.Components
{
    /// <summary>
    /// Base class for data components: the data layer T and the cache, as the start code gives them.
    /// </summary>
    public class BaseComp<T>
    {
        protected T _data;
        protected ICacheComp _cache;

        public BaseComp(T data, ICacheComp cache)
        {
            _data = data;
            _cache = cache;
        }
    }
}
