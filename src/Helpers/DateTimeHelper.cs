using System;

namespace LiteBlog.Components.Helpers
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
				SettingsComp settings = new SettingsComp();
				string zoneid = settings.Load().Timezone;
				TimeZoneInfo tzi = TimeZoneInfo.FindSystemTimeZoneById(zoneid);
				// Settings are loaded on every read, so a changed zone applies at once; an unknown
				// zone id throws instead of falling back to server time.
				DateTime est = TimeZoneInfo.ConvertTime(DateTime.Now, tzi);
				return est;
			}
		}
	}
}
