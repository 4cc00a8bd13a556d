// Stand-in for DevExpress WPF controls: the table view of the grid.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The table view of a <see cref="GridControl"/>.</summary>
	public class TableView : DataViewBase
	{
		/// <summary>Identifies <see cref="SearchString"/>.</summary>
		public static readonly DependencyProperty SearchStringProperty = DependencyProperty.Register(
			"SearchString",
			typeof(string),
			typeof(TableView),
			new FrameworkPropertyMetadata(null, (d, e) => ((TableView) d).Grid?.OnSearchStringChanged()));

		/// <summary>The grid showing the view.</summary>
		public new GridControl Grid
		{
			get { return (GridControl) base.Grid; }
		}

		/// <summary>The text searched for: the grid shows only the rows with a visible cell containing it (null or empty: all rows).</summary>
		public string SearchString
		{
			get { return (string) GetValue(SearchStringProperty); }
			set { SetValue(SearchStringProperty, value); }
		}
	}
}
