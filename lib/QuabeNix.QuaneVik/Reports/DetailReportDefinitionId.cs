using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The id of a report definition, e.g. the notification report a deployment sends.</summary>
	public sealed class DetailReportDefinitionId : RowId
	{
		/// <summary>Holds the id.</summary>
		public DetailReportDefinitionId(long value)
			: base(value)
		{
		}
	}
}
