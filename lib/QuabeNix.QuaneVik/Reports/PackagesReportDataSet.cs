using System.Collections.Generic;
using System.Linq;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The packages a package report shows.</summary>
	public sealed class PackagesReportDataSet
	{
		/// <summary>Holds the packages.</summary>
		public PackagesReportDataSet([NotNull] IEnumerable<PackageViewModel> packages)
		{
			Packages = packages.ToList();
		}

		/// <summary>The packages.</summary>
		[NotNull]
		public IReadOnlyList<PackageViewModel> Packages { get; }
	}
}
