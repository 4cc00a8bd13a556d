using System.Collections.Generic;
using System.Linq;

namespace QuabeNix
{
	/// <summary>Helpers for any value.</summary>
	public static class ObjectExtensions
	{
		/// <summary>Tells whether the value equals one of the given values.</summary>
		public static bool IsOneOf<T>(this T value, params T[] values)
		{
			return values.Contains(value, EqualityComparer<T>.Default);
		}

		/// <summary>Reads a nullable boolean (e.g. a dialog result) as true only when it is true.</summary>
		public static bool AsBool(this bool? value)
		{
			return value == true;
		}

		/// <summary>Wraps the value to read and write its members by name.</summary>
		[NotNull]
		public static ReflectObject Reflect([CanBeNull] this object value)
		{
			return new ReflectObject(value);
		}
	}
}
