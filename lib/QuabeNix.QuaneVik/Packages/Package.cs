using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Library;
using QuabeNix.QuaneVik.SchemaCore;
using QuabeNix.QuaneVik.Sharing;
using QuabeNix.Remote.Agent;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>A package: its details and the steps deployed to target computers. Its public read-write properties are its details, saved and exported as their transfer form.</summary>
	public sealed class Package
	{
		/// <summary>The packages, each in its folder (NULL: at the root), with their details as JSON.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(1, "Packages", "PackageId INTEGER PRIMARY KEY AUTOINCREMENT, FolderId INTEGER, Name TEXT NOT NULL, Definition TEXT NOT NULL");

		/// <summary>The steps of the packages, in order, each as its JSON.</summary>
		[NotNull]
		internal static readonly DatabaseTable StepsTable = new DatabaseTable(1, "PackageSteps", "PackageStepId INTEGER PRIMARY KEY AUTOINCREMENT, PackageId INTEGER NOT NULL, StepOrder INTEGER NOT NULL, Definition TEXT NOT NULL");

		/// <summary>
		/// These are kept out of the transfer form, so exports and the saved Definition JSON never
		/// carry them. FolderId has its own column. Copy sets both back by hand.
		/// </summary>
		[NotNull]
		static readonly string[] _notTransferred = { nameof(FolderId), nameof(SharedDatabaseId) };

		/// <summary>Creates a package of the name, without steps.</summary>
		public Package([NotNull] string name)
		{
			Name = name;
		}

		/// <summary>The package's id; null until it is saved.</summary>
		[CanBeNull]
		public PackageId Id { get; internal set; }

		/// <summary>The folder that holds the package; null at the root.</summary>
		[CanBeNull]
		public FolderId FolderId { get; set; }

		/// <summary>The shared database the package was read from; null for a package of this console's database.</summary>
		[CanBeNull]
		public SharedDatabaseId SharedDatabaseId { get; set; }

		/// <summary>Whether the package is shared with other consoles; null for as its folder is.</summary>
		[CanBeNull]
		public bool? CanShare { get; set; }

		/// <summary>The package's name.</summary>
		[NotNull]
		public string Name { get; set; }

		/// <summary>What the package is for.</summary>
		[NotNull]
		public string Description { get; set; } = string.Empty;

		/// <summary>The version of what the package installs.</summary>
		[NotNull]
		public string Version { get; set; } = string.Empty;

		/// <summary>The account the steps run as; null for the one the deployment gives.</summary>
		[CanBeNull]
		public RunAsUser? RunAs { get; set; }

		/// <summary>The version of the package library the package was imported from; null for a package made in this console.</summary>
		[CanBeNull]
		public LibraryPackageVersionId LibraryPackageVersionId { get; set; }

		/// <summary>How long a deployment of the package may run on a target, in minutes; 0 for no limit.</summary>
		public int Timeout { get; set; }

		/// <summary>How the package's files get to the targets.</summary>
		public AppliedCopyMode CopyMode { get; set; }

		/// <summary>Whether the computers its deployments find offline wait in the retry queue, and how; a new package (or one saved without them) has a copy of the preferences' settings.</summary>
		[NotNull]
		public RetryQueueSettings RetryQueueSettings { get; private set; } = RetryQueueSettings.Import(DeploymentSettingsViewModel.Current.RetryQueueSettings.Model.ToTransfer());

		/// <summary>The package's steps.</summary>
		[NotNull]
		public PackageDefinition Definition { get; } = new PackageDefinition();

		/// <summary>Reads a package (details and steps) from its transfer form.</summary>
		[NotNull]
		public static Package Import([NotNull] Transfer transfer)
		{
			var map = TransferObject.AsMap(transfer);
			// Starts with an empty name, and the transfer's details are read into it next.
			var package = new Package(string.Empty);
			TransferObject.Read(package, map, _notTransferred);
			// The details saved in the Packages table hold no Steps. For those rows this is
			// skipped, and the steps come from the PackageSteps rows.
			if (map["Steps"] is TransferList steps)
			{
				package.Definition.Steps.AddRange(steps.ListItems.Select(PackageStep.Import));
			}
			// Without retry settings in the transfer, the copy of the preferences' settings from
			// the initializer stays.
			if (map["RetryQueueSettings"] != null)
			{
				package.RetryQueueSettings = RetryQueueSettings.Import(map["RetryQueueSettings"]);
			}
			return package;
		}

		/// <summary>Reads the saved package of the id, or returns null when there is none.</summary>
		[CanBeNull]
		public static Package Open([CanBeNull] PackageId id)
		{
			// A null id returns null without a query.
			return id == null ? null : Load("WHERE PackageId = @p0", id).FirstOrDefault();
		}

		/// <summary>Writes the package's details and steps.</summary>
		[NotNull]
		public Transfer ToTransfer()
		{
			var map = ToDetailsTransfer();
			var steps = new TransferList();
			Definition.Steps.ForEach(item => steps.Add(item.ToTransfer()));
			map["Steps"] = steps;
			return map;
		}

		/// <summary>Reads every package of the database.</summary>
		[NotNull]
		internal static List<Package> LoadAll()
		{
			return Load(string.Empty);
		}

		/// <summary>Writes the package and its steps in order, giving the new ones their ids; steps no longer in it are deleted.</summary>
		internal void Save()
		{
			var database = DatabaseManager.Current;
			// The details and every step are written in one transaction.
			database.InTransaction(() =>
			{
				// Only the details; the steps go to their own rows below.
				var details = ToDetailsTransfer().ToJson();
				if (Id == null)
				{
					Id = database.Insert("INSERT INTO Packages (FolderId, Name, Definition) VALUES (@p0, @p1, @p2)", FolderId, Name, details).AsRowId<PackageId>();
				}
				else
				{
					database.Execute("UPDATE Packages SET FolderId = @p0, Name = @p1, Definition = @p2 WHERE PackageId = @p3", FolderId, Name, details, Id);
				}
				var keptIds = Definition.Steps.Where(item => item.Id != null).Select(item => item.Id.Value).ToList();
				// This must run before the inserts below, since new steps are not in keptIds and
				// would be deleted too. Kept ids 4 and 7 give "NOT IN (4,7)". With no kept ids the
				// list is empty, which SQLite takes as true, so every step row of the package is
				// deleted.
				database.Execute("DELETE FROM PackageSteps WHERE PackageId = @p0 AND PackageStepId NOT IN (" + string.Join(",", keptIds) + ")", Id);
				for (var index = 0; index < Definition.Steps.Count; index++)
				{
					var step = Definition.Steps[index];
					var json = step.ToTransfer().ToJson();
					// StepOrder is the step's 0-based index, so the rows follow the list order. A
					// step without an id, or whose row no longer exists (the update changes 0
					// rows), is inserted and gets a new id.
					if (step.Id == null || database.Execute("UPDATE PackageSteps SET PackageId = @p0, StepOrder = @p1, Definition = @p2 WHERE PackageStepId = @p3", Id, index, json, step.Id) == 0)
					{
						step.Id = database.Insert("INSERT INTO PackageSteps (PackageId, StepOrder, Definition) VALUES (@p0, @p1, @p2)", Id, index, json).AsRowId<PackageStepId>();
					}
				}
			});
		}

		/// <summary>Deletes the package and its steps from the database.</summary>
		internal void Delete()
		{
			var database = DatabaseManager.Current;
			database.InTransaction(() =>
			{
				// With a null Id, "= NULL" matches no row, so nothing is deleted.
				database.Execute("DELETE FROM PackageSteps WHERE PackageId = @p0", Id);
				database.Execute("DELETE FROM Packages WHERE PackageId = @p0", Id);
			});
		}

		/// <summary>Returns a copy of the package with the same ids, e.g. to edit it apart from the one shown.</summary>
		[NotNull]
		internal Package Copy()
		{
			// The round trip through the transfer form gives a copy with its own step objects, but
			// it drops the ids, so they are set back below.
			var copy = Import(ToTransfer());
			copy.Id = Id;
			copy.FolderId = FolderId;
			copy.SharedDatabaseId = SharedDatabaseId;
			// Step ids are matched by index, which relies on the copy's steps coming in the same
			// order and number.
			for (var index = 0; index < Definition.Steps.Count; index++)
			{
				copy.Definition.Steps[index].Id = Definition.Steps[index].Id;
			}
			return copy;
		}

		/// <summary>Writes the package's details, with its retry queue settings.</summary>
		[NotNull]
		TransferMap ToDetailsTransfer()
		{
			var map = TransferObject.ToTransfer(this, _notTransferred);
			map["RetryQueueSettings"] = RetryQueueSettings.ToTransfer();
			return map;
		}

		/// <summary>Tells whether a step of the package runs the package of the id.</summary>
		internal bool NestsPackage([CanBeNull] PackageId packageId)
		{
			return packageId != null && Definition.Steps.OfType<NestedPackageStep>().Any(item => item.PackageId == packageId);
		}

		/// <summary>The query of the packages, to be followed by a WHERE clause or nothing.</summary>
		internal const string Select = "SELECT PackageId, FolderId, Definition FROM Packages ";

		/// <summary>The query of the packages' steps, to be followed by a WHERE clause or nothing, then the order.</summary>
		internal const string StepSelect = "SELECT PackageStepId, PackageId, Definition FROM PackageSteps ";

		/// <summary>Reads the package of a row of <see cref="Select"/>, without its steps.</summary>
		[NotNull]
		internal static Package Read([NotNull] SqliteDataReader reader)
		{
			// Column 2 is the details JSON, so the package has no steps yet. ReadStep adds them.
			var package = Import(TransferFormat.Json.Parse(reader.GetText(2)));
			package.Id = reader.GetRowId<PackageId>(0);
			package.FolderId = reader.GetRowId<FolderId>(1);
			return package;
		}

		/// <summary>Reads the step of a row of <see cref="StepSelect"/> and adds it to its package among those given.</summary>
		[NotNull]
		internal static PackageStep ReadStep([NotNull] SqliteDataReader reader, [NotNull] Dictionary<PackageId, Package> packages)
		{
			var step = PackageStep.Import(TransferFormat.Json.Parse(reader.GetText(2)));
			step.Id = reader.GetRowId<PackageStepId>(0);
			// A step whose package is not in the dictionary is not added anywhere, but it is still
			// returned.
			packages.GetValue(Assert.NotNull(reader.GetRowId<PackageId>(1)))?.Definition.Steps.Add(step);
			return step;
		}

		[NotNull]
		static List<Package> Load([NotNull] string where, [NotNull] params object[] values)
		{
			var database = DatabaseManager.Current;
			var packages = database.Query(Select + where, Read, values);
			// Every row read has an id, so each package can be found by it when its steps are
			// read.
			var byId = packages.ToDictionary(item => Assert.NotNull(item.Id));
			// The same WHERE clause and values are used on the steps table. This only works while
			// the clause names columns both tables share, such as PackageId. The ordering appends
			// each package's steps in the order they run.
			database.Query(StepSelect + where + " ORDER BY PackageId, StepOrder", reader => ReadStep(reader, byId), values);
			return packages;
		}
	}
}
