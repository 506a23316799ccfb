using System;

namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// A scheduled job: the public method Method of the class Type, run every Interval minutes.
    /// </summary>
    public class ServiceItem
    {
        public string Type { get; set; }
        public string Method { get; set; }
        public DateTime LastUpdated { get; set; }
        public int Interval { get; set; }

        public DateTime NextUpdate
        {
            get
            {
                return LastUpdated.AddMinutes(Interval);
            }
        }
    }
}
