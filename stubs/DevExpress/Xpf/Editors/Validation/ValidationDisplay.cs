// Stand-in for DevExpress WPF controls: shows an editor's validation error, built on WPF's own controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors.Validation
{
	/// <summary>Marks an editor whose last entered value was refused: red border and the error as tooltip.</summary>
	internal static class ValidationDisplay
	{
		/// <summary>Shows or clears the error of a validation.</summary>
		public static void Show(BaseEdit edit, ValidationEventArgs e)
		{
			var target = edit.FocusTarget;
			if (e.IsValid)
			{
				edit.ClearValue(FrameworkElement.ToolTipProperty);
				target?.ClearValue(Control.BorderBrushProperty);
				return;
			}

			edit.ToolTip = e.ErrorContent;
			if (target != null)
			{
				target.BorderBrush = Brushes.Red;
			}
		}
	}
}
