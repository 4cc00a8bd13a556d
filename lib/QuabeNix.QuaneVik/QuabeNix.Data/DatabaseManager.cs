using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace QuabeNix.Data
{
	/// <summary>
	/// The program's SQLite database, in the file that <see cref="DatabaseSettings"/> names: created with the <see cref="Schema"/>
	/// on first start, upgraded by version, backed up and restored. A failure of SQLite is thrown as a <see cref="SQLite.SqliteException"/>.
	/// </summary>
	public sealed class DatabaseManager
	{
		/// <summary>The program's settings kept in the database, by name.</summary>
		[NotNull]
		internal static readonly DatabaseTable SettingsTable = new DatabaseTable(1, "Settings", "Name TEXT PRIMARY KEY, Value TEXT");

		[NotNull]
		static readonly object _lock = new object();

		[CanBeNull]
		static DatabaseManager _current;

		[CanBeNull]
		SqliteConnection _connection;

		[CanBeNull]
		SqliteTransaction _transaction;

		DatabaseManager([NotNull] string fileName)
		{
			FileName = fileName;
			Open();
		}

		/// <summary>The database of the current settings, opened (and created on first start) on first use.</summary>
		[NotNull]
		public static DatabaseManager Current
		{
			get
			{
				lock (_lock)
				{
					return _current ??= new DatabaseManager(DatabaseSettings.Current.FileName);
				}
			}
		}

		/// <summary>Whether the database has been opened.</summary>
		public static bool IsCurrentOpen => _current != null;

		/// <summary>The database file.</summary>
		[NotNull]
		public string FileName { get; }

		/// <summary>The schema that this program needs.</summary>
		[NotNull]
		public Schema Schema => Schema.Current;

		/// <summary>The schema version that the database file has, and so requires of the program.</summary>
		public int RequiredVersion => Convert.ToInt32(Run(() =>
		{
			using (var command = CreateCommand("PRAGMA user_version"))
			{
				return command.ExecuteScalar();
			}
		}));

		/// <summary>Whether the database file has an older schema than the program needs.</summary>
		public bool NeedsUpgrade => RequiredVersion < Schema.Version;

		/// <summary>The folder of the database's backups.</summary>
		[NotNull]
		public string BackupFolder => Path.Combine(FileName.TryGetDirectoryName(), "Backups");

		/// <summary>The backups of the database, newest first.</summary>
		[NotNull]
		public IEnumerable<string> BackupFileNames => BackupFolder.SafeDirectoryExists()
			? Directory.GetFiles(BackupFolder, "*.db").OrderByDescending(File.GetLastWriteTimeUtc).ToList()
			: new List<string>();

		/// <summary>Reads the program's setting, or returns the default when it has none.</summary>
		[CanBeNull]
		public static string ReadSetting([NotNull] string name, [CanBeNull] string defaultValue)
		{
			var values = Current.Query("SELECT Value FROM Settings WHERE Name = @p0", reader => reader.IsDBNull(0) ? null : reader.GetString(0), name);
			return values.FirstOrDefault() ?? defaultValue;
		}

		/// <summary>Writes the program's setting.</summary>
		public static void WriteSetting([NotNull] string name, [CanBeNull] string value)
		{
			Current.Execute("INSERT OR REPLACE INTO Settings (Name, Value) VALUES (@p0, @p1)", name, value);
		}

		/// <summary>Backs the database up, then gives it the tables of the versions it lacks.</summary>
		public void Upgrade()
		{
			if (!NeedsUpgrade)
			{
				return;
			}
			Backup();
			var version = RequiredVersion;
			InTransaction(() => CreateTables(version));
		}

		/// <summary>Copies the database to a new file in the backup folder and returns its name.</summary>
		[NotNull]
		public string Backup()
		{
			Directory.CreateDirectory(BackupFolder);
			var backupFile = Path.Combine(BackupFolder, "{0} {1:yyyy-MM-dd HH-mm-ss} v{2}.db".FormatWith(Path.GetFileNameWithoutExtension(FileName), DateTime.Now, RequiredVersion));
			Run(() =>
			{
				using (var target = new SqliteConnection(ConnectionString(backupFile)))
				{
					target.Open();
					Assert.NotNull(_connection).BackupDatabase(target);
				}
				return backupFile;
			});
			return backupFile;
		}

		/// <summary>Replaces the database with the backup file and opens it again.</summary>
		public void RestoreFromBackup([NotNull] string backupFile)
		{
			lock (_lock)
			{
				_connection?.Dispose();
				_connection = null;
				try
				{
					File.Copy(backupFile, FileName, true);
				}
				finally
				{
					Open();
				}
			}
		}

		/// <summary>Runs the statement with the values as parameters @p0, @p1 ... and returns the number of rows changed.</summary>
		public int Execute([NotNull] string sql, [NotNull] params object[] values)
		{
			return Run(() =>
			{
				using (var command = CreateCommand(sql, values))
				{
					return command.ExecuteNonQuery();
				}
			});
		}

		/// <summary>Runs the INSERT statement with the values as parameters @p0, @p1 ... and returns the new row's id.</summary>
		public long Insert([NotNull] string sql, [NotNull] params object[] values)
		{
			return Run(() =>
			{
				using (var command = CreateCommand(sql + "; SELECT last_insert_rowid()", values))
				{
					return (long)command.ExecuteScalar();
				}
			});
		}

		/// <summary>Runs the query with the values as parameters @p0, @p1 ... and returns each row as read.</summary>
		[NotNull]
		public List<T> Query<T>([NotNull] string sql, [NotNull] Func<SqliteDataReader, T> read, [NotNull] params object[] values)
		{
			return Run(() =>
			{
				using (var command = CreateCommand(sql, values))
				using (var reader = command.ExecuteReader())
				{
					var rows = new List<T>();
					while (reader.Read())
					{
						rows.Add(read(reader));
					}
					return rows;
				}
			});
		}

		/// <summary>Runs the action's statements as one transaction: all of them are kept, or none when it throws.</summary>
		public void InTransaction([NotNull] Action action)
		{
			Run(() =>
			{
				if (_transaction != null)
				{
					action();
					return true;
				}
				_transaction = Assert.NotNull(_connection).BeginTransaction();
				try
				{
					action();
					_transaction.Commit();
				}
				finally
				{
					_transaction.Dispose();
					_transaction = null;
				}
				return true;
			});
		}

		/// <summary>Closes the current database, e.g. before another file is used.</summary>
		internal static void Close()
		{
			lock (_lock)
			{
				_current?._connection?.Dispose();
				_current = null;
			}
		}

		[NotNull]
		static string ConnectionString([NotNull] string fileName)
		{
			return new SqliteConnectionStringBuilder { DataSource = fileName, Pooling = false }.ToString();
		}

		[CanBeNull]
		static object ToParameter([CanBeNull] object value)
		{
			switch (value)
			{
				case null:
					return DBNull.Value;
				case RowId id:
					return id.Value;
				case Enum item:
					return item.ToString();
				default:
					return value;
			}
		}

		void Open()
		{
			Run(() =>
			{
				FileSystem.CreateFullPath(FileName.TryGetDirectoryName());
				_connection = new SqliteConnection(ConnectionString(FileName));
				_connection.Open();
				if (RequiredVersion == 0)
				{
					InTransaction(() => CreateTables(0));
				}
				return true;
			});
		}

		void CreateTables(int fromVersion)
		{
			Schema.Tables.Where(item => item.Version > fromVersion).ForEach(item => Execute(item.CreateSql));
			Execute("PRAGMA user_version = " + Schema.Version);
		}

		[NotNull]
		SqliteCommand CreateCommand([NotNull] string sql, [NotNull] params object[] values)
		{
			var command = Assert.NotNull(_connection).CreateCommand();
			command.CommandText = sql;
			command.Transaction = _transaction;
			for (var index = 0; index < values.Length; index++)
			{
				command.Parameters.AddWithValue("@p" + index, ToParameter(values[index]));
			}
			return command;
		}

		T Run<T>([NotNull] Func<T> action)
		{
			lock (_lock)
			{
				try
				{
					return action();
				}
				catch (Microsoft.Data.Sqlite.SqliteException x)
				{
					throw new SQLite.SqliteException(x.Message, x);
				}
			}
		}
	}
}
