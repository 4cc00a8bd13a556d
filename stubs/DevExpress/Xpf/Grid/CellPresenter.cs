// Stand-in for DevExpress WPF controls: a grid cell, built on WPF's ContentPresenter.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Grid
{
	/// <summary>Shows one cell: binds the column's binding on the row (its DataContext) and presents an <see cref="EditGridCellData"/>
	/// with the column's cell template, else the template its selector picks, else its display template, else the value's text.</summary>
	internal sealed class CellPresenter : ContentPresenter
	{
		private static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
			"Value",
			typeof(object),
			typeof(CellPresenter),
			new FrameworkPropertyMetadata(null, (d, e) => ((CellPresenter) d).UpdateData()));

		private static DataTemplate _textTemplate;

		private readonly GridColumn _column;
		private EditGridCellData _data;
		private DataTemplate _displayTemplate;

		/// <summary>Creates the cell of a column.</summary>
		public CellPresenter(GridColumn column)
		{
			_column = column;
			DataContextChanged += (sender, e) =>
			{
				_data = new EditGridCellData(new RowData(e.NewValue));
				Content = _data;
				UpdateData();
			};
			Refresh();
		}

		/// <summary>The template showing the value's text.</summary>
		private static DataTemplate TextTemplate
		{
			get
			{
				if (_textTemplate == null)
				{
					var text = new FrameworkElementFactory(typeof(TextBlock));
					text.SetBinding(TextBlock.TextProperty, new Binding("DisplayText"));
					text.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
					_textTemplate = new DataTemplate { VisualTree = text };
					_textTemplate.Seal();
				}

				return _textTemplate;
			}
		}

		/// <summary>Takes the column's binding and templates again.</summary>
		public void Refresh()
		{
			var binding = _column.ActualBinding;
			if (binding != null)
			{
				SetBinding(ValueProperty, binding);
			}
			else
			{
				BindingOperations.ClearBinding(this, ValueProperty);
			}

			_displayTemplate = null;
			if (_column.DisplayTemplate != null)
			{
				var control = new FrameworkElementFactory(typeof(Control));
				control.SetValue(Control.TemplateProperty, _column.DisplayTemplate);
				_displayTemplate = new DataTemplate { VisualTree = control };
			}

			UpdateData();
		}

		private void UpdateData()
		{
			if (_data == null)
			{
				return;
			}

			var value = _column.CoerceCellValue(GetValue(ValueProperty));
			_data.Value = value;
			_data.DisplayText = _column.GetDisplayText(value);
			ContentTemplate = _column.CellTemplate
				?? _column.CellTemplateSelector?.SelectTemplate(_data, this)
				?? _displayTemplate
				?? TextTemplate;
		}
	}
}
