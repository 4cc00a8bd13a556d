using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace QuabeNix
{
	/// <summary>Reads the display names that enum values are given with <see cref="DisplayAttribute"/>.</summary>
	public static class EnumExtensions
	{
		/// <summary>Returns the value's short display name (e.g. a file extension), or its name when it has none.</summary>
		[NotNull]
		public static string GetDisplayShort([NotNull] this Enum value)
		{
			return GetDisplay(value)?.GetShortName() ?? value.ToString();
		}

		/// <summary>Returns the value's display name, or its name when it has none.</summary>
		[NotNull]
		public static string GetDisplayLong([NotNull] this Enum value)
		{
			return GetDisplay(value)?.GetName() ?? value.ToString();
		}

		[CanBeNull]
		static DisplayAttribute GetDisplay([NotNull] Enum value)
		{
			return value.GetType().GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>();
		}
	}
}
