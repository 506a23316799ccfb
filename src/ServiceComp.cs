/*
 * Loads the list of service items, runs each item whose next-update time has passed, stamps it
 * with the current time, and saves the list back once if any item ran.
 */
using LiteBlog.Common.Components;
using System.Collections.Generic;
using System;
using LiteBlog.XmlLayer.Contracts;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Contracts;
using System.Reflection;

namespace LiteBlog.Components
{
    public class ServiceComp : BaseComp<IServiceData>,IServiceComp
    {
        public ServiceComp(IServiceData data, ICacheComp cache)
            : base(data, cache)
        { 
        }


        public void Run()
        {
            List<ServiceItem> list = _data.Load();

            bool isChange = false;

            if (list != null)
            {
                foreach (ServiceItem item in list)
                {
                    if (item.NextUpdate < DateTimeHelper.Now)
                    {
                        Type type = Type.GetType(item.Type);
                        MethodInfo method = type.GetMethod(item.Method);

                        // Each due item gets a new instance of its named type through the
                        // parameterless constructor, and its named method is called with no
                        // arguments.
                        object obj = Activator.CreateInstance(type);
                        method.Invoke(obj,null);

                        item.LastUpdated = DateTimeHelper.Now;
                        isChange = true;
                    }
                }

                // The save happens once after the loop, and only when at least one item ran.
                if (isChange)
                {
                    _data.Save(list);
                }

            }
        }
    }
}
