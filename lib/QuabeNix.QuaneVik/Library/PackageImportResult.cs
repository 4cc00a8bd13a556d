using System.Collections.Generic;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>What an import of several library packages brought in, and how many it refused and why.</summary>
	public sealed class PackageImportResult
	{
		/// <summary>The packages of this console made from the library packages.</summary>
		[NotNull]
		public List<PackageViewModel> Imported { get; } = new List<PackageViewModel>();

		/// <summary>How many library packages had no version or install file on the server.</summary>
		public int NotFoundCount { get; set; }

		/// <summary>How many library packages need a Pro licence.</summary>
		public int ProRequiredCount { get; set; }

		/// <summary>How many library packages need an Enterprise licence.</summary>
		public int EnterpriseRequiredCount { get; set; }

		/// <summary>Whether a library package was refused.</summary>
		public bool HasRefused => NotFoundCount + ProRequiredCount + EnterpriseRequiredCount > 0;
	}
}
