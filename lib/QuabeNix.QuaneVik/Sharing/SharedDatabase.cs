using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>Another console's database file, and the folders, packages and their deployments it shares, read from it without changing it.</summary>
	public sealed class SharedDatabase
	{
		/// <summary>The database files read, each with the id that its items carry.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(3, "SharedDatabases", "SharedDatabaseId INTEGER PRIMARY KEY AUTOINCREMENT, FileName TEXT NOT NULL UNIQUE");

		SharedDatabase([NotNull] SharedDatabaseId id, [NotNull] string fileName)
		{
			Id = id;
			FileName = fileName;
		}

		/// <summary>The id its folders and packages carry.</summary>
		[NotNull]
		public SharedDatabaseId Id { get; }

		/// <summary>The other console's database file.</summary>
		[NotNull]
		public string FileName { get; }

		/// <summary>When the file was last written, as it was when read.</summary>
		public DateTime LastWriteTime { get; private set; }

		/// <summary>The folders shared, read-only.</summary>
		[NotNull]
		public List<Folder> Folders { get; } = new List<Folder>();

		/// <summary>The packages shared, with their steps, read-only.</summary>
		[NotNull]
		public List<Package> Packages { get; } = new List<Package>();

		/// <summary>The deployments of the shared packages, with their computers and steps, read-only.</summary>
		[NotNull]
		public List<Deployment> Deployments { get; } = new List<Deployment>();

		/// <summary>Reads the shared folders, packages and their deployments of the database file, giving the file its id on first use.</summary>
		[NotNull]
		public static SharedDatabase Read([NotNull] string fileName)
		{
			var database = DatabaseManager.Current;
			var id = database.Query("SELECT SharedDatabaseId FROM SharedDatabases WHERE FileName = @p0", reader => reader.GetRowId<SharedDatabaseId>(0), fileName).FirstOrDefault()
				?? database.Insert("INSERT INTO SharedDatabases (FileName) VALUES (@p0)", fileName).AsRowId<SharedDatabaseId>();
			var shared = new SharedDatabase(id, fileName) { LastWriteTime = File.GetLastWriteTimeUtc(fileName) };
			shared.ReadItems();
			return shared;
		}

		/// <summary>Whether an item is shared: as it says, else as the folder holding it says, up to the root (not shared).</summary>
		static bool IsShared(bool? canShare, [CanBeNull] FolderId folderId, [NotNull] Dictionary<FolderId, Folder> folders)
		{
			var folder = folderId == null ? null : folders.GetValue(folderId);
			return canShare ?? (folder != null && IsShared(folder.CanShare, folder.ParentId, folders));
		}

		[NotNull]
		static List<T> Query<T>([NotNull] SqliteConnection connection, [NotNull] string sql, [NotNull] Func<SqliteDataReader, T> read)
		{
			using (var command = connection.CreateCommand())
			{
				command.CommandText = sql;
				using (var reader = command.ExecuteReader())
				{
					var rows = new List<T>();
					while (reader.Read())
					{
						rows.Add(read(reader));
					}
					return rows;
				}
			}
		}

		void ReadItems()
		{
			if (!File.Exists(FileName))
			{
				throw new FileNotFoundException("The shared database {0} was not found.".FormatWith(FileName), FileName);
			}
			using (var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = FileName, Mode = SqliteOpenMode.ReadOnly, Pooling = false }.ToString()))
			{
				connection.Open();
				var folders = Query(connection, Folder.Select, reader =>
				{
					var folder = Folder.Read(reader);
					folder.SharedDatabaseId = Id;
					return folder;
				}).ToDictionary(item => item.Id);
				var packages = Query(connection, Package.Select, reader =>
				{
					var package = Package.Read(reader);
					package.SharedDatabaseId = Id;
					return package;
				}).Where(item => IsShared(item.CanShare, item.FolderId, folders)).ToDictionary(item => item.Id);
				Query(connection, Package.StepSelect + "ORDER BY PackageId, StepOrder", reader => Package.ReadStep(reader, packages));
				Folders.AddRange(folders.Values.Where(item => IsShared(item.CanShare, item.ParentId, folders)));
				Packages.AddRange(packages.Values);
				var computers = Query(connection, DeploymentComputer.Select + "ORDER BY Name", DeploymentComputer.Read).ToLookup(item => item.DeploymentId);
				var steps = Query(connection, DeploymentComputerStep.Select + "ORDER BY StepOrder", DeploymentComputerStep.Read).ToLookup(item => item.ComputerId);
				foreach (var deployment in Query(connection, Deployment.Select + "ORDER BY DeploymentId", Deployment.Read).Where(item => item.PackageId != null && packages.ContainsKey(item.PackageId)))
				{
					deployment.SharedDatabaseId = Id;
					// Its credentials and schedule are rows of the other database.
					deployment.CredentialsId = null;
					deployment.ScheduleId = null;
					deployment.SharedComputers = computers[deployment.Id].ToList();
					deployment.SharedComputers.ForEach(item => item.SharedSteps = steps[item.Id].ToList());
					Deployments.Add(deployment);
				}
			}
		}
	}
}
