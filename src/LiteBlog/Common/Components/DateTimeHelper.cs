using System;
using LiteBlog.Components;

namespace LiteBlog.Common.Components
{
	/// <summary>
	/// Component of date time helpers
	/// </summary>
	internal class DateTimeHelper
	{
		/// <summary>
		/// Converts the current .NET DateTime to the time zone set in the settings
		/// </summary>
		internal static DateTime Now
		{
			get
			{
				// Settings are loaded on every read, so a changed zone applies at once; an unknown
				// zone id throws instead of falling back to server time.
				DateTime blogTime = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZone);
				// A time of the blog's zone, not marked as UTC or server time even when the zone is
				// one of those, so that it takes the blog's offset later (FeedComp).
				return DateTime.SpecifyKind(blogTime, DateTimeKind.Unspecified);
			}
		}

		/// <summary>
		/// The current offset from UTC of the time zone set in the settings
		/// </summary>
		internal static TimeSpan TimezoneOffset
		{
			get
			{
				return TimeZone.GetUtcOffset(DateTime.UtcNow);
			}
		}

		private static TimeZoneInfo TimeZone
		{
			get
			{
				string zoneid = ComponentFactory.SettingsComponent.Load().Timezone;
				return TimeZoneInfo.FindSystemTimeZoneById(zoneid);
			}
		}
	}
}
