// Stand-in for DevExpress WPF controls: the row of a grid cell.
namespace DevExpress.Xpf.Grid
{
	/// <summary>The row a cell belongs to.</summary>
	public class RowData
	{
		/// <summary>Creates the row data for a row object.</summary>
		public RowData(object row)
		{
			Row = row;
		}

		/// <summary>The row object (an item of the grid's ItemsSource).</summary>
		public object Row { get; }
	}
}
