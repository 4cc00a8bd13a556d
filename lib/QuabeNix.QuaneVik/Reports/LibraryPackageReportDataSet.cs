using System.Collections.Generic;
using System.Linq;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The versions of library packages a library package report shows.</summary>
	public sealed class LibraryPackageReportDataSet
	{
		/// <summary>Holds the versions (those missing left out), e.g. those approved for auto deploy.</summary>
		public LibraryPackageReportDataSet([NotNull] IEnumerable<LibraryPackageVersionViewModel> versions)
		{
			Versions = versions.Where(item => item != null).ToList();
		}

		/// <summary>Holds the latest version of each package.</summary>
		public LibraryPackageReportDataSet([NotNull] IEnumerable<LibraryPackageViewModel> packages)
			: this(packages.Select(item => item.LatestVersion))
		{
		}

		/// <summary>The versions.</summary>
		[NotNull]
		public IReadOnlyList<LibraryPackageVersionViewModel> Versions { get; }
	}
}
