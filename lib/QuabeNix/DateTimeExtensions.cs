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

		/// <summary>Compares two time spans of which either may be missing: a missing one comes first.</summary>
		public static int CompareTo(this TimeSpan? value, TimeSpan? other)
		{
			return Nullable.Compare(value, other);
		}
	}
}
