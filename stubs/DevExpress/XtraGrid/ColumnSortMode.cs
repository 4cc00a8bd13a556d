// Stand-in for DevExpress WPF controls: how a grid column compares rows when sorting.
namespace DevExpress.XtraGrid
{
	/// <summary>How a grid column compares its rows when it sorts.</summary>
	public enum ColumnSortMode
	{
		/// <summary>By the cell values.</summary>
		Default,

		/// <summary>By the cell values.</summary>
		Value,

		/// <summary>By the grid's CustomColumnSort event, falling back on the values when not handled.</summary>
		Custom
	}
}
