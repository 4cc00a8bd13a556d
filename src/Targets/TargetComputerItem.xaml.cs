/*
 * WPF user control for a computer entry, with a ShowOnlineStatus boolean dependency property that
 * defaults to false and can be set through bindings, styles or XAML.
 */
using System.Windows;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Targets {
	/// <summary>
	/// Interaction logic for TargetComputerItem.xaml
	/// </summary>
	internal sealed partial class TargetComputerItem : AAUserControl {
		[NotNull]
		public static readonly DependencyProperty ShowOnlineStatusProperty =
			DependencyProperty.Register("ShowOnlineStatus", typeof(bool),
				typeof(TargetComputerItem),
				new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Bindings and XAML set the value through the registered property, not this setter, so
		/// logic added here would not run for them.
		/// </summary>
		public bool ShowOnlineStatus {
			get { return (bool) GetValue(ShowOnlineStatusProperty); }
			set { SetValue(ShowOnlineStatusProperty, value); }
		}

		public TargetComputerItem() {
			InitializeComponent();
		}
	}
}
