// Stand-in for DevExpress WPF controls: the drop-down editor, built on WPF's TextBox, ToggleButton and Popup.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;

namespace DevExpress.Xpf.Editors
{
	/// <summary>A text editor with a drop-down button that opens a popup showing <see cref="PopupContentTemplate"/>.</summary>
	public class PopupBaseEdit : TextEdit
	{
		/// <summary>Identifies <see cref="IsPopupOpen"/>.</summary>
		public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(
			"IsPopupOpen",
			typeof(bool),
			typeof(PopupBaseEdit),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsPopupOpenChanged));

		/// <summary>Identifies <see cref="PopupContentTemplate"/>.</summary>
		public static readonly DependencyProperty PopupContentTemplateProperty = DependencyProperty.Register(
			"PopupContentTemplate",
			typeof(ControlTemplate),
			typeof(PopupBaseEdit),
			new FrameworkPropertyMetadata(null));

		/// <summary>Whether the popup is open.</summary>
		public bool IsPopupOpen
		{
			get { return (bool) GetValue(IsPopupOpenProperty); }
			set { SetValue(IsPopupOpenProperty, value); }
		}

		/// <summary>The content of the popup; its DataContext is the editor's.</summary>
		public ControlTemplate PopupContentTemplate
		{
			get { return (ControlTemplate) GetValue(PopupContentTemplateProperty); }
			set { SetValue(PopupContentTemplateProperty, value); }
		}

		/// <summary>Raised once the popup has opened and its content is loaded.</summary>
		public event RoutedEventHandler PopupOpened;

		/// <summary>Closes the popup.</summary>
		public void ClosePopup()
		{
			IsPopupOpen = false;
		}

		internal override FrameworkElement CreateEditor(TextBox textBox)
		{
			var content = new Control();
			content.SetBinding(TemplateProperty, new Binding("PopupContentTemplate") { Source = this });

			var popup = new Popup
			{
				StaysOpen = false,
				Placement = PlacementMode.Bottom,
				Child = new Border
				{
					Background = SystemColors.WindowBrush,
					BorderBrush = SystemColors.ActiveBorderBrush,
					BorderThickness = new Thickness(1),
					Child = content
				}
			};
			popup.SetBinding(Popup.IsOpenProperty, new Binding("IsPopupOpen") { Source = this, Mode = BindingMode.TwoWay });

			var button = new ToggleButton { Content = "v", Focusable = false, Padding = new Thickness(3, 0, 3, 0) };
			button.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsPopupOpen") { Source = this, Mode = BindingMode.TwoWay });
			DockPanel.SetDock(button, Dock.Right);

			var panel = new DockPanel();
			panel.Children.Add(button);
			panel.Children.Add(popup);
			panel.Children.Add(textBox);
			popup.PlacementTarget = panel;
			return panel;
		}

		private static void OnIsPopupOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var edit = (PopupBaseEdit) d;
			if ((bool) e.NewValue)
			{
				edit.Dispatcher.BeginInvoke(DispatcherPriority.Input, (System.Action)(() => edit.PopupOpened?.Invoke(edit, new RoutedEventArgs())));
			}
		}
	}
}
