using System;

namespace LiteBlog.Common.Components
{
    /// <summary>
    /// Names a property that the method needs set before it is called.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ResolveAttribute : Attribute
    {
        public ResolveAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }
}
