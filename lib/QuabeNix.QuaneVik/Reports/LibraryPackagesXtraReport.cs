using System.Collections.Generic;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The report of library packages: a row for each version of the data set.</summary>
	public sealed class LibraryPackagesXtraReport : Report
	{
		[NotNull]
		readonly LibraryPackageReportDataSet _dataSet;

		/// <summary>Reports the versions of the data set.</summary>
		public LibraryPackagesXtraReport([NotNull] LibraryPackageReportDataSet dataSet)
		{
			_dataSet = dataSet;
		}

		/// <summary>"Library Packages".</summary>
		public override string Title => "Library Packages";

		/// <summary>One table, a row for each version.</summary>
		public override IEnumerable<ReportTable> CreateTables()
		{
			var table = new ReportTable("Library Packages", "Name", "Version", "Released", "Vendor", "Category", "Description");
			_dataSet.Versions.ForEach(item => table.AddRow(item.Package.Name, item.Version, item.Released.ToShortDateString(), item.Package.Vendor, item.Package.Category, item.Package.Description));
			return new[] { table };
		}
	}
}
