using System;
using System.Collections.Generic;
using System.Linq;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    /// <summary>
    /// A store that keeps a list of items in one file; each item is found by the id that the
    /// selector gives.
    /// </summary>
    public abstract class ListData<T> : XmlData
    {
        private DataStoreType _type;
        private Func<T, string> _id;

        protected ListData(IDataContext context, DataStoreType type, Func<T, string> id)
            : base(context)
        {
            _type = type;
            _id = id;
        }

        public List<T> Get()
        {
            return Read<List<T>>(_context.GetPath(_type));
        }

        public virtual void Delete(string id)
        {
            Edit(items => items.RemoveAll(item => _id(item) == id));
        }

        /// <summary>
        /// Replaces the item whose id is given, or adds the item when there is none.
        /// </summary>
        protected void Put(string id, T item)
        {
            Edit(items =>
            {
                int index = items.FindIndex(i => _id(i) == id);
                if (index < 0)
                {
                    items.Add(item);
                }
                else
                {
                    items[index] = item;
                }
            });
        }

        /// <summary>
        /// Changes the stored item whose id is given; an unknown id changes nothing.
        /// </summary>
        protected void Change(string id, Action<T> change)
        {
            Edit(items => items.Where(item => _id(item) == id).ToList().ForEach(change));
        }

        private void Edit(Action<List<T>> edit)
        {
            List<T> items = Get();
            edit(items);
            Write(_context.GetPath(_type), items);
        }
    }
}
