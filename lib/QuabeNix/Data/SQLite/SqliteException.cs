using System;

namespace QuabeNix.Data.SQLite
{
	/// <summary>A failure of the SQLite database, with the SQLite error code of the failure underneath.</summary>
	public class SqliteException : Exception
	{
		/// <summary>Wraps the SQLite provider's exception.</summary>
		public SqliteException([NotNull] string message, [NotNull] Microsoft.Data.Sqlite.SqliteException innerException)
			: base(message, innerException)
		{
			SqliteErrorCode = innerException.SqliteErrorCode;
		}

		/// <summary>The SQLite result code (e.g. 5 when the database is locked, 26 when the file is not a database).</summary>
		public int SqliteErrorCode { get; }
	}
}
