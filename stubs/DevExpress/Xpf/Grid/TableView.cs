// Stand-in for DevExpress WPF controls: the table view of the grid.
namespace DevExpress.Xpf.Grid
{
	/// <summary>The table view of a <see cref="GridControl"/>.</summary>
	public class TableView : DataViewBase
	{
		/// <summary>The grid showing the view.</summary>
		public new GridControl Grid
		{
			get { return (GridControl) base.Grid; }
		}
	}
}
