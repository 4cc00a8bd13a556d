using System.Collections.Generic;
using System.Linq;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>A library package that schedules auto-deploy (each at its newest approved version), with the newest version downloaded for them into the repository.</summary>
	public sealed class AutoDeployPackage
	{
		/// <summary>The auto-deployed library packages, with the newest version downloaded for them.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(3, "AutoDeployPackages", "LibraryPackageId INTEGER PRIMARY KEY, DownloadedVersionId INTEGER");

		/// <summary>Auto-deploys the library package of the id.</summary>
		public AutoDeployPackage([NotNull] LibraryPackageId libraryPackageId)
		{
			// DownloadedVersionId starts null: nothing is downloaded for a new package.
			LibraryPackageId = libraryPackageId;
		}

		/// <summary>The id of the library package.</summary>
		[NotNull]
		public LibraryPackageId LibraryPackageId { get; }

		/// <summary>The newest version whose install file is in the repository; null when none is yet.</summary>
		[CanBeNull]
		public LibraryPackageVersionId DownloadedVersionId { get; internal set; }

		/// <summary>Reads the package's state again from the database, e.g. after a download.</summary>
		public void Reopen()
		{
			// With no row for the package, FirstOrDefault leaves DownloadedVersionId null.
			DownloadedVersionId = DatabaseManager.Current.Query("SELECT DownloadedVersionId FROM AutoDeployPackages WHERE LibraryPackageId = @p0", reader => reader.GetRowId<LibraryPackageVersionId>(0), LibraryPackageId).FirstOrDefault();
		}

		/// <summary>Reads the auto-deploy packages of the database.</summary>
		[NotNull]
		internal static List<AutoDeployPackage> LoadAll()
		{
			// LibraryPackageId is the primary key, so it is never null here.
			return DatabaseManager.Current.Query("SELECT LibraryPackageId, DownloadedVersionId FROM AutoDeployPackages", reader => new AutoDeployPackage(Assert.NotNull(reader.GetRowId<LibraryPackageId>(0)))
			{
				DownloadedVersionId = reader.GetRowId<LibraryPackageVersionId>(1)
			});
		}

		/// <summary>Writes the package.</summary>
		internal void Save()
		{
			// The primary key keeps one row per library package: a first Save inserts it, later
			// ones replace it.
			DatabaseManager.Current.Execute("INSERT OR REPLACE INTO AutoDeployPackages (LibraryPackageId, DownloadedVersionId) VALUES (@p0, @p1)", LibraryPackageId, DownloadedVersionId);
		}
	}
}
