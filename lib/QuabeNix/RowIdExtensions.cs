using System;
using System.Globalization;
using QuabeNix.Data;

namespace QuabeNix
{
	/// <summary>Reads row ids from numbers and text.</summary>
	public static class RowIdExtensions
	{
		/// <summary>Returns the id of type <typeparamref name="T"/> with the value, or null when the value is not a row id (0 or less).</summary>
		[CanBeNull]
		public static T AsRowId<T>(this long value) where T : RowId
		{
			return value > 0 ? (T)Activator.CreateInstance(typeof(T), value) : null;
		}

		/// <summary>Returns the id of type <typeparamref name="T"/> that the text holds, or null when it holds none.</summary>
		[CanBeNull]
		public static T AsRowId<T>([CanBeNull] this string text) where T : RowId
		{
			return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value.AsRowId<T>() : null;
		}
	}
}
