using System.Collections.Generic;
using System.Linq;
using QuabeNix.Data;
using QuabeNix.License;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>A package of the package library, as the library's catalog gives it, with its versions newest first; kept in the database as the last catalog read.</summary>
	public sealed class LibraryPackage
	{
		/// <summary>The packages of the last catalog read from the library server, each with its details and versions as JSON.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(3, "LibraryPackages", "LibraryPackageId INTEGER PRIMARY KEY, Definition TEXT NOT NULL");

		/// <summary>The package's id in the catalog.</summary>
		[CanBeNull]
		public LibraryPackageId Id { get; set; }

		/// <summary>The package's name.</summary>
		[NotNull]
		public string Name { get; set; } = string.Empty;

		/// <summary>The vendor of what the package installs.</summary>
		[NotNull]
		public string Vendor { get; set; } = string.Empty;

		/// <summary>The category the library lists the package in.</summary>
		[NotNull]
		public string Category { get; set; } = string.Empty;

		/// <summary>What the package installs.</summary>
		[NotNull]
		public string Description { get; set; } = string.Empty;

		/// <summary>The licence mode the console needs to import the package.</summary>
		public LicenseMode RequiredMode { get; set; }

		/// <summary>The package's versions, newest first.</summary>
		[NotNull]
		public List<LibraryPackageVersion> Versions { get; } = new List<LibraryPackageVersion>();

		/// <summary>Puts the versions newest first.</summary>
		public void SortVersions()
		{
			Versions.Sort((left, right) => left.IsNewerThan(right) ? -1 : right.IsNewerThan(left) ? 1 : 0);
		}

		/// <summary>Reads the library packages of the database.</summary>
		[NotNull]
		internal static List<LibraryPackage> LoadAll()
		{
			return DatabaseManager.Current.Query("SELECT Definition FROM LibraryPackages ORDER BY LibraryPackageId", reader => Import(TransferFormat.Json.Parse(reader.GetText(0))));
		}

		/// <summary>Replaces the library packages of the database with those of a new catalog.</summary>
		internal static void ReplaceAll([NotNull] IEnumerable<LibraryPackage> packages)
		{
			var database = DatabaseManager.Current;
			database.InTransaction(() =>
			{
				database.Execute("DELETE FROM LibraryPackages");
				packages.ForEach(item => database.Execute("INSERT INTO LibraryPackages (LibraryPackageId, Definition) VALUES (@p0, @p1)", item.Id, item.ToTransfer().ToJson()));
			});
		}

		[NotNull]
		static LibraryPackage Import([NotNull] Transfer transfer)
		{
			var map = TransferObject.AsMap(transfer);
			var package = new LibraryPackage();
			TransferObject.Read(package, map);
			if (map["Versions"] is TransferList versions)
			{
				package.Versions.AddRange(versions.ListItems.Select(TransferObject.Import<LibraryPackageVersion>));
			}
			return package;
		}

		[NotNull]
		Transfer ToTransfer()
		{
			var map = TransferObject.ToTransfer(this);
			var versions = new TransferList();
			Versions.ForEach(item => versions.Add(TransferObject.ToTransfer(item)));
			map["Versions"] = versions;
			return map;
		}
	}
}
