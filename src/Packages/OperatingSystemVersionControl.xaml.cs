/*
 * A control for editing a nullable operating system version; EditValue binds two-way by default,
 * and keyboard focus given to the control itself is handed on to its inner check box.
 */
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>
	/// Interaction logic for OperatingSystemVersionControl.xaml
	/// </summary>
	public partial class OperatingSystemVersionControl
	{
		public OperatingSystemVersionControl()
		{
			InitializeComponent();
		}

		public OperatingSystemVersion? EditValue
		{
			get => (OperatingSystemVersion?) GetValue(EditValueProperty);
			set => SetValue(EditValueProperty, value);
		}
		[NotNull] public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof (OperatingSystemVersion?), typeof(OperatingSystemVersionControl), new FrameworkPropertyMetadata(default(OperatingSystemVersion?), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		private void This_OnGotFocus(object sender, [NotNull] RoutedEventArgs e)
		{
			// IsKeyboardFocused is true only when this control itself holds focus, so focus that
			// is already on a child element is left where it is.
			if (IsKeyboardFocused) CheckBox.Focus();
		}
	}
}
