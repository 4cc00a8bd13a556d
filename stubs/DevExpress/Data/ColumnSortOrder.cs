// Stand-in for DevExpress WPF controls: the sort order of a grid column.
namespace DevExpress.Data
{
	/// <summary>How a grid column sorts its rows.</summary>
	public enum ColumnSortOrder
	{
		/// <summary>Not sorted.</summary>
		None,

		/// <summary>Sorted from the lowest value up.</summary>
		Ascending,

		/// <summary>Sorted from the highest value down.</summary>
		Descending
	}
}
