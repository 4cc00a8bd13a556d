// Stand-in for DevExpress WPF controls: the data of GridControl.CustomColumnSort.
using System;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The data of <see cref="GridControl.CustomColumnSort"/>: two rows to compare for a column.</summary>
	public class CustomColumnSortEventArgs : EventArgs
	{
		/// <summary>Creates the data for two rows, given by their index in the grid's source, and their cell values.</summary>
		public CustomColumnSortEventArgs(GridColumn column, int listSourceRowIndex1, int listSourceRowIndex2, object value1, object value2)
		{
			Column = column;
			ListSourceRowIndex1 = listSourceRowIndex1;
			ListSourceRowIndex2 = listSourceRowIndex2;
			Value1 = value1;
			Value2 = value2;
		}

		/// <summary>The column being sorted.</summary>
		public GridColumn Column { get; }

		/// <summary>The first row's index in the source (see <see cref="GridControl.GetRowByListIndex"/>).</summary>
		public int ListSourceRowIndex1 { get; }

		/// <summary>The second row's index in the source.</summary>
		public int ListSourceRowIndex2 { get; }

		/// <summary>The first row's cell value in the column.</summary>
		public object Value1 { get; }

		/// <summary>The second row's cell value in the column.</summary>
		public object Value2 { get; }

		/// <summary>Negative, zero or positive as the first row goes before, with or after the second in ascending order.</summary>
		public int Result { get; set; }

		/// <summary>Set so that <see cref="Result"/> is used instead of comparing the values.</summary>
		public bool Handled { get; set; }
	}
}
