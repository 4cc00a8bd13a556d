// Stand-in for DevExpress WPF controls: the base of the grid views.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The view of a data control: its options and its focused row.</summary>
	public abstract class DataViewBase : FrameworkContentElement
	{
		/// <summary>The data control showing the view.</summary>
		public DataControlBase Grid { get; internal set; }

		/// <summary>The row handle of the focused row (-1: none).</summary>
		public int FocusedRowHandle
		{
			get { return Grid == null ? -1 : Grid.GetRowHandleByRowObject(Grid.CurrentItem); }
			set
			{
				if (Grid != null)
				{
					Grid.CurrentItem = Grid.GetRow(value);
				}
			}
		}
	}
}
