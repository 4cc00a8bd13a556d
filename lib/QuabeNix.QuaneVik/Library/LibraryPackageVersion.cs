using System;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>A version of a package of the package library, as the library's catalog gives it: what it is and the install file it runs.</summary>
	public sealed class LibraryPackageVersion
	{
		/// <summary>The version's id in the catalog.</summary>
		[CanBeNull]
		public LibraryPackageVersionId Id { get; set; }

		/// <summary>The version number, e.g. "24.08".</summary>
		[NotNull]
		public string Version { get; set; } = string.Empty;

		/// <summary>When the vendor released the version; approval policies count from it.</summary>
		public DateTime Released { get; set; }

		/// <summary>The install file on the library server, relative to its catalog.</summary>
		[NotNull]
		public string FileName { get; set; } = string.Empty;

		/// <summary>The parameters the install file runs with.</summary>
		[NotNull]
		public string Parameters { get; set; } = string.Empty;

		/// <summary>Tells whether this version is newer than the other (null: any version is newer): released later, or the same day with a higher id.</summary>
		public bool IsNewerThan([CanBeNull] LibraryPackageVersion other)
		{
			return other == null || Released > other.Released || (Released == other.Released && Id.Value > other.Id.Value);
		}
	}
}
