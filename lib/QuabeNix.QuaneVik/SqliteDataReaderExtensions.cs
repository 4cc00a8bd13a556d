using System;
using Microsoft.Data.Sqlite;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>Reads the columns of the product's tables.</summary>
	static class SqliteDataReaderExtensions
	{
		/// <summary>Reads the column as a row id of type <typeparamref name="T"/>, or null when it is NULL.</summary>
		[CanBeNull]
		public static T GetRowId<T>([NotNull] this SqliteDataReader reader, int ordinal) where T : RowId
		{
			return reader.IsDBNull(ordinal) ? null : reader.GetInt64(ordinal).AsRowId<T>();
		}

		/// <summary>Reads the column as text, an empty one when it is NULL.</summary>
		[NotNull]
		public static string GetText([NotNull] this SqliteDataReader reader, int ordinal)
		{
			return reader.IsDBNull(ordinal) ? string.Empty : reader.GetString(ordinal);
		}

		/// <summary>Reads the column as a date, or null when it is NULL.</summary>
		public static DateTime? GetDate([NotNull] this SqliteDataReader reader, int ordinal)
		{
			return reader.IsDBNull(ordinal) ? null : reader.GetDateTime(ordinal);
		}
	}
}
