using System;

namespace QuabeNix
{
	/// <summary>Helpers for dates and times.</summary>
	public static class DateTimeExtensions
	{
		/// <summary>Returns the time passed since the given (local) time.</summary>
		public static TimeSpan Elapsed(this DateTime since)
		{
			return DateTime.Now - since;
		}
	}
}
