using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace QuabeNix.Controls
{
	/// <summary>A dialog window: its content above an OK and a Cancel button; OK is allowed when <see cref="OnCanSaveDialog"/> says so and accepts the dialog.</summary>
	public class AADialog : AAWindow
	{
		[NotNull]
		static readonly RoutedUICommand SaveDialog = new RoutedUICommand("OK", nameof(SaveDialog), typeof(AADialog));

		/// <summary>Makes the dialog with its buttons.</summary>
		public AADialog()
		{
			ShowInTaskbar = false;
			CommandBindings.Add(new CommandBinding(SaveDialog, (sender, e) => DialogResult = true, (sender, e) => e.CanExecute = OnCanSaveDialog()));
			Template = CreateTemplate();
		}

		/// <summary>Tells whether what the dialog shows can be accepted; true unless a subclass checks.</summary>
		protected virtual bool OnCanSaveDialog()
		{
			return true;
		}

		[NotNull]
		static ControlTemplate CreateTemplate()
		{
			var ok = new FrameworkElementFactory(typeof(Button));
			ok.SetValue(ContentControl.ContentProperty, "OK");
			ok.SetValue(ButtonBase.CommandProperty, SaveDialog);
			ok.SetValue(Button.IsDefaultProperty, true);
			ok.SetValue(MinWidthProperty, 75.0);
			ok.SetValue(MarginProperty, new Thickness(0, 0, 4, 0));

			var cancel = new FrameworkElementFactory(typeof(Button));
			cancel.SetValue(ContentControl.ContentProperty, "Cancel");
			cancel.SetValue(Button.IsCancelProperty, true);
			cancel.SetValue(MinWidthProperty, 75.0);

			var buttons = new FrameworkElementFactory(typeof(StackPanel));
			buttons.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
			buttons.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
			buttons.SetValue(MarginProperty, new Thickness(10));
			buttons.SetValue(DockPanel.DockProperty, Dock.Bottom);
			buttons.AppendChild(ok);
			buttons.AppendChild(cancel);

			var panel = new FrameworkElementFactory(typeof(DockPanel));
			panel.AppendChild(buttons);
			panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

			var root = new FrameworkElementFactory(typeof(Border));
			root.SetValue(Border.BackgroundProperty, SystemColors.ControlBrush);
			root.AppendChild(panel);
			return new ControlTemplate(typeof(AADialog)) { VisualTree = root };
		}
	}
}
