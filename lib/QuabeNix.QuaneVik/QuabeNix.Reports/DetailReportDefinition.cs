using System.Collections.Generic;
using System.Linq;
using QuabeNix.Data;
using QuabeNix.QuaneVik;
using QuabeNix.QuaneVik.Reports;

namespace QuabeNix.Reports
{
	/// <summary>A saved report definition (a report profile, or a notification mailed with its report); its public read-write properties are saved and copied as its transfer form.</summary>
	public abstract class DetailReportDefinition
	{
		/// <summary>The report definitions, each as its JSON.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(3, "DetailReportDefinitions", "DetailReportDefinitionId INTEGER PRIMARY KEY AUTOINCREMENT, Definition TEXT NOT NULL");

		/// <summary>The definition's id; null until it is saved.</summary>
		[CanBeNull]
		public DetailReportDefinitionId Id { get; internal set; }

		/// <summary>The definition's name.</summary>
		[NotNull]
		public string Name { get; set; } = string.Empty;

		/// <summary>Reads every saved definition.</summary>
		[NotNull]
		public static List<DetailReportDefinition> OpenAll()
		{
			return Load(string.Empty);
		}

		/// <summary>Reads the saved definition of the id, or returns null.</summary>
		[CanBeNull]
		public static DetailReportDefinition Open([CanBeNull] DetailReportDefinitionId id)
		{
			return id == null ? null : Load("WHERE DetailReportDefinitionId = @p0", id).FirstOrDefault();
		}

		/// <summary>Reads a new, unsaved definition of the type its transfer form names.</summary>
		[NotNull]
		public static DetailReportDefinition Create([NotNull] Transfer transfer)
		{
			return TransferObject.Import<DetailReportDefinition>(transfer);
		}

		/// <summary>Writes the definition's type and properties.</summary>
		[NotNull]
		public Transfer ToTransfer()
		{
			return TransferObject.ToTransfer(this);
		}

		/// <summary>Writes the definition, giving it its id when it is new, and updates or adds its saved view model.</summary>
		public void Save()
		{
			var database = DatabaseManager.Current;
			var json = ToTransfer().ToJson();
			if (Id == null)
			{
				Id = database.Insert("INSERT INTO DetailReportDefinitions (Definition) VALUES (@p0)", json).AsRowId<DetailReportDefinitionId>();
			}
			else
			{
				database.Execute("UPDATE DetailReportDefinitions SET Definition = @p0 WHERE DetailReportDefinitionId = @p1", json, Id);
			}
			DetailReportDefinitionViewModelManagerBase.Saved(this);
		}

		/// <summary>Deletes the definition and its view model.</summary>
		public void Delete()
		{
			DatabaseManager.Current.Execute("DELETE FROM DetailReportDefinitions WHERE DetailReportDefinitionId = @p0", Id);
			DetailReportDefinitionViewModelManagerBase.Deleted(Id);
		}

		/// <summary>Returns a copy with the same id, e.g. to edit it apart from the saved one.</summary>
		[NotNull]
		internal DetailReportDefinition Copy()
		{
			var copy = Create(ToTransfer());
			copy.Id = Id;
			return copy;
		}

		/// <summary>Creates the view model that shows the definition.</summary>
		[NotNull]
		internal abstract DetailReportDefinitionViewModel CreateViewModel();

		[NotNull]
		static List<DetailReportDefinition> Load([NotNull] string where, [NotNull] params object[] values)
		{
			return DatabaseManager.Current.Query("SELECT DetailReportDefinitionId, Definition FROM DetailReportDefinitions " + where, reader =>
			{
				var definition = Create(TransferFormat.Json.Parse(reader.GetText(1)));
				definition.Id = reader.GetRowId<DetailReportDefinitionId>(0);
				return definition;
			}, values);
		}
	}
}
