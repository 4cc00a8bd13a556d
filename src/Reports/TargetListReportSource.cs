using System.Windows;
using QuabeNix.QuaneVik.Targets;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>What a page of a target list prints: its report, titled with the target list's name.</summary>
	public sealed class TargetListReportSource : ReportSource
	{
		/// <summary>Prints the report of the target list.</summary>
		public TargetListReportSource([NotNull] UIElement owner, [NotNull] TargetListXtraReport report, [NotNull] TargetList targetList)
			: base(owner, report, targetList.Name)
		{
		}
	}
}
