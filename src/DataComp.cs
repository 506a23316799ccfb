using System.Linq;
using LiteBlog.Components.Contracts;

namespace LiteBlog.Components
{
	/// <summary>
	/// base class for data components
	/// </summary>
	/// <remarks>
	/// resolves the data layer and the cache component from the configuration
	/// </remarks>
	public class DataComp<T>
	{
		protected T _data;
		protected ICacheComp _cache;
		
		/// <summary>
		/// Each new instance builds its own ConfigComp and resolves both dependencies at
		/// construction, so T must be registered.
		/// </summary>
		public DataComp()
		{
			ConfigComp config = new ConfigComp();
			_data = config.Resolve<T>();
			_cache = config.Resolve<ICacheComp>();
		}
	}
}
