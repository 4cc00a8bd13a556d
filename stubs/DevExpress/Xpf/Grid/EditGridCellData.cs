// Stand-in for DevExpress WPF controls: what a grid cell template shows (its DataContext).
using System.ComponentModel;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The content of a grid cell, given to the column's CellTemplate and CellTemplateSelector.</summary>
	public class EditGridCellData : INotifyPropertyChanged
	{
		private object _value;
		private string _displayText;

		/// <summary>Creates the cell data of a row.</summary>
		public EditGridCellData(RowData rowData)
		{
			RowData = rowData;
		}

		/// <summary>The cell's row.</summary>
		public RowData RowData { get; }

		/// <summary>The cell value.</summary>
		public object Value
		{
			get { return _value; }
			internal set
			{
				_value = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
			}
		}

		/// <summary>The text shown for the value.</summary>
		public string DisplayText
		{
			get { return _displayText; }
			internal set
			{
				_displayText = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayText)));
			}
		}

		/// <summary>Raised when <see cref="Value"/> or <see cref="DisplayText"/> changes.</summary>
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
