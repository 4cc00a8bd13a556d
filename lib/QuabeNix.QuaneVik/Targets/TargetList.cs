using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>A named list of targets, kept in a folder of the main tree.</summary>
	public sealed class TargetList
	{
		/// <summary>The target lists, each in its folder (NULL: at the root), with their name and targets as JSON.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(1, "TargetLists", "TargetListId INTEGER PRIMARY KEY AUTOINCREMENT, FolderId INTEGER, Name TEXT NOT NULL, Definition TEXT NOT NULL");

		/// <summary>Creates an empty list of the name.</summary>
		public TargetList([NotNull] string name)
		{
			Name = name;
		}

		/// <summary>The list's id; null until it is saved.</summary>
		[CanBeNull]
		public TargetListId Id { get; internal set; }

		/// <summary>The folder that holds the list; null at the root.</summary>
		[CanBeNull]
		public FolderId FolderId { get; set; }

		/// <summary>The list's name.</summary>
		[NotNull]
		public string Name { get; set; }

		/// <summary>The targets.</summary>
		[NotNull]
		public List<Target> Targets { get; } = new List<Target>();

		/// <summary>Reads a list (name and targets) from its transfer form.</summary>
		[NotNull]
		public static TargetList Import([NotNull] Transfer transfer)
		{
			var map = TransferObject.AsMap(transfer);
			var targetList = new TargetList(string.Empty);
			TransferObject.Read(targetList, map, nameof(FolderId));
			if (map["Targets"] is TransferList targets)
			{
				targetList.Targets.AddRange(targets.ListItems.Select(Target.Import));
			}
			return targetList;
		}

		/// <summary>Reads the saved list of the id, or returns null when there is none.</summary>
		[CanBeNull]
		public static TargetList Open([CanBeNull] TargetListId id)
		{
			return id == null ? null : Load("WHERE TargetListId = @p0", id).FirstOrDefault();
		}

		/// <summary>Writes the list's name and targets.</summary>
		[NotNull]
		public Transfer ToTransfer()
		{
			var map = TransferObject.ToTransfer(this, nameof(FolderId));
			var targets = new TransferList();
			Targets.ForEach(item => targets.Add(item.ToTransfer()));
			map["Targets"] = targets;
			return map;
		}

		/// <summary>Returns the names of the computers the list's targets stand for at the time, each once.</summary>
		[NotNull]
		public IEnumerable<string> GetComputerNames(DateTime date)
		{
			var visited = new HashSet<TargetListId>();
			if (Id != null)
			{
				visited.Add(Id);
			}
			return GetComputerNames(date, visited);
		}

		/// <summary>Returns the names of the computers, not resolving again the lists already visited.</summary>
		[NotNull]
		internal IEnumerable<string> GetComputerNames(DateTime date, [NotNull] ISet<TargetListId> visited)
		{
			return Targets.SelectMany(item => item.GetComputerNames(date, visited)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
		}

		/// <summary>Tells whether the list links the list of the id.</summary>
		internal bool LinksTo([CanBeNull] TargetListId id)
		{
			return id != null && Targets.OfType<TargetTargetList>().Any(item => item.TargetListId == id);
		}

		/// <summary>Reads every list of the database.</summary>
		[NotNull]
		internal static List<TargetList> LoadAll()
		{
			return Load(string.Empty);
		}

		/// <summary>Writes the list, giving it its id when it is new.</summary>
		internal void Save()
		{
			var definition = ToTransfer().ToJson();
			if (Id == null)
			{
				Id = DatabaseManager.Current.Insert("INSERT INTO TargetLists (FolderId, Name, Definition) VALUES (@p0, @p1, @p2)", FolderId, Name, definition).AsRowId<TargetListId>();
			}
			else
			{
				DatabaseManager.Current.Execute("UPDATE TargetLists SET FolderId = @p0, Name = @p1, Definition = @p2 WHERE TargetListId = @p3", FolderId, Name, definition, Id);
			}
		}

		/// <summary>Deletes the list from the database.</summary>
		internal void Delete()
		{
			DatabaseManager.Current.Execute("DELETE FROM TargetLists WHERE TargetListId = @p0", Id);
		}

		/// <summary>Returns a copy of the list with the same ids, e.g. to edit it apart from the one shown.</summary>
		[NotNull]
		internal TargetList Copy()
		{
			var copy = Import(ToTransfer());
			copy.Id = Id;
			copy.FolderId = FolderId;
			return copy;
		}

		[NotNull]
		static List<TargetList> Load([NotNull] string where, [NotNull] params object[] values)
		{
			return DatabaseManager.Current.Query("SELECT TargetListId, FolderId, Definition FROM TargetLists " + where, reader =>
			{
				var targetList = Import(TransferFormat.Json.Parse(reader.GetText(2)));
				targetList.Id = reader.GetRowId<TargetListId>(0);
				targetList.FolderId = reader.GetRowId<FolderId>(1);
				return targetList;
			}, values);
		}
	}
}
