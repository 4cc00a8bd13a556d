// Stand-in for DevExpress WPF controls: the data of GridColumn.OnCustomColumnDisplayText.
using System;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The data of <see cref="GridColumn.OnCustomColumnDisplayText"/>: a cell value and its text.</summary>
	public class CustomColumnDisplayTextEventArgs : EventArgs
	{
		/// <summary>Creates the data for a cell value and its default text.</summary>
		public CustomColumnDisplayTextEventArgs(object value, string displayText)
		{
			Value = value;
			DisplayText = displayText;
		}

		/// <summary>The cell value.</summary>
		public object Value { get; }

		/// <summary>The text the cell shows.</summary>
		public string DisplayText { get; set; }
	}
}
