using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Sharing;

namespace QuabeNix.QuaneVik
{
	/// <summary>A folder of the main tree, holding packages, target lists and other folders.</summary>
	public sealed class Folder
	{
		/// <summary>The folders, each under its parent (NULL: at the root).</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(1, "Folders", "FolderId INTEGER PRIMARY KEY AUTOINCREMENT, ParentId INTEGER, Name TEXT NOT NULL");

		/// <summary>Whether each folder is shared with other consoles (NULL: as its parent is).</summary>
		[NotNull]
		internal static readonly DatabaseTable SharingTable = new DatabaseTable(3, "FolderSharing", "FolderId INTEGER PRIMARY KEY, CanShare INTEGER");

		/// <summary>The folder's id; null until it is saved.</summary>
		[CanBeNull]
		public FolderId Id { get; internal set; }

		/// <summary>The folder that holds this one; null at the root.</summary>
		[CanBeNull]
		public FolderId ParentId { get; set; }

		/// <summary>The folder's name.</summary>
		[NotNull]
		public string Name { get; set; } = string.Empty;

		/// <summary>The shared database the folder was read from; null for a folder of this console's database.</summary>
		[CanBeNull]
		public SharedDatabaseId SharedDatabaseId { get; set; }

		/// <summary>Whether the folder and what it holds are shared with other consoles; null for as its parent folder is.</summary>
		[CanBeNull]
		public bool? CanShare { get; set; }

		/// <summary>The query of the folders, each with its sharing.</summary>
		internal const string Select = "SELECT Folders.FolderId, ParentId, Name, CanShare FROM Folders LEFT JOIN FolderSharing ON FolderSharing.FolderId = Folders.FolderId";

		/// <summary>Reads the folder of a row of <see cref="Select"/>.</summary>
		[NotNull]
		internal static Folder Read([NotNull] SqliteDataReader reader)
		{
			return new Folder
			{
				Id = reader.GetRowId<FolderId>(0),
				ParentId = reader.GetRowId<FolderId>(1),
				Name = reader.GetText(2),
				CanShare = reader.IsDBNull(3) ? null : reader.GetBoolean(3)
			};
		}

		/// <summary>Reads every folder of the database.</summary>
		[NotNull]
		internal static List<Folder> LoadAll()
		{
			return DatabaseManager.Current.Query(Select, Read);
		}

		/// <summary>Writes the folder, giving it its id when it is new.</summary>
		internal void Save()
		{
			if (Id == null)
			{
				Id = DatabaseManager.Current.Insert("INSERT INTO Folders (ParentId, Name) VALUES (@p0, @p1)", ParentId, Name).AsRowId<FolderId>();
			}
			else
			{
				DatabaseManager.Current.Execute("UPDATE Folders SET ParentId = @p0, Name = @p1 WHERE FolderId = @p2", ParentId, Name, Id);
			}
			DatabaseManager.Current.Execute("INSERT OR REPLACE INTO FolderSharing (FolderId, CanShare) VALUES (@p0, @p1)", Id, CanShare);
		}

		/// <summary>Deletes the folder from the database.</summary>
		internal void Delete()
		{
			DatabaseManager.Current.Execute("DELETE FROM FolderSharing WHERE FolderId = @p0", Id);
			DatabaseManager.Current.Execute("DELETE FROM Folders WHERE FolderId = @p0", Id);
		}
	}
}
