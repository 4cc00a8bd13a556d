// Stand-in for DevExpress WPF controls: the number editor, built on WPF's TextBox and RepeatButtons.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
	/// <summary>A number editor: its <see cref="BaseEdit.EditValue"/> is a decimal, stepped by 1 with the buttons or the arrow keys.</summary>
	public class SpinEdit : TextEdit
	{
		internal override FrameworkElement CreateEditor(TextBox textBox)
		{
			var up = new RepeatButton { Content = "+", Focusable = false, Padding = new Thickness(3, 0, 3, 0) };
			var down = new RepeatButton { Content = "-", Focusable = false, Padding = new Thickness(3, 0, 3, 0) };
			up.Click += (sender, e) => Spin(1);
			down.Click += (sender, e) => Spin(-1);
			textBox.PreviewKeyDown += TextBox_PreviewKeyDown;

			var buttons = new StackPanel { Orientation = Orientation.Horizontal };
			buttons.Children.Add(up);
			buttons.Children.Add(down);
			DockPanel.SetDock(buttons, Dock.Right);

			var panel = new DockPanel();
			panel.Children.Add(buttons);
			panel.Children.Add(textBox);
			return panel;
		}

		internal override object TextToEditValue(string text)
		{
			decimal value;
			return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : (object) null;
		}

		private void Spin(decimal step)
		{
			var current = EditValue == null ? 0m : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture);
			PostEditValue(current + step);
		}

		private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Up || e.Key == Key.Down)
			{
				Spin(e.Key == Key.Up ? 1 : -1);
				e.Handled = true;
			}
		}
	}
}
