using DevExpress.Data;

namespace QuabeNix.DevEx
{
	/// <summary>A column whose values are taken as text for display, sorting and filtering.</summary>
	public class GridColumnText : TableGridColumn
	{
		/// <summary>Creates the column.</summary>
		public GridColumnText()
		{
			UnboundType = UnboundColumnType.String;
		}
	}
}
