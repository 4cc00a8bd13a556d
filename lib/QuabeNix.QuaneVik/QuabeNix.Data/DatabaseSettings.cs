using System;
using System.IO;

namespace QuabeNix.Data
{
	/// <summary>Where the program's database is kept.</summary>
	public sealed class DatabaseSettings
	{
		[CanBeNull]
		static DatabaseSettings _current;

		DatabaseSettings([NotNull] string fileName)
		{
			FileName = fileName;
		}

		/// <summary>The settings that <see cref="Initialize"/> made.</summary>
		[NotNull]
		public static DatabaseSettings Current => _current ?? throw new InvalidOperationException("The database settings have not been initialized.");

		/// <summary>The database file used when none is given: Database.db under the common application data folder.</summary>
		[NotNull]
		public static string DefaultFileName => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuabeNix", "QuaneVik", "Database.db");

		/// <summary>The database file.</summary>
		[NotNull]
		public string FileName { get; }

		/// <summary>Sets the database file (an empty name: the default one); a database open on another file is closed.</summary>
		public static void Initialize([CanBeNull] string fileName)
		{
			DatabaseManager.Close();
			_current = new DatabaseSettings(fileName.IsEmpty() ? DefaultFileName : Path.GetFullPath(fileName));
		}
	}
}
