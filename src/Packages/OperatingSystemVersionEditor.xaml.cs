/*
 * A popup editor for a nullable operating system version that keeps its EditValue and a popup view
 * model in step in both directions. Changes to EditValue are pushed into the view model through
 * SetVersion, and changes to the view model's Value are copied back into EditValue. Return opens
 * the popup, and when the popup opens, focus moves to the inner element that was stored on load.
 */
using System.Windows;
using System.Windows.Input;
using QuabeNix.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;

namespace QuabeNix.QuaneVik.Packages
{
	public partial class OperatingSystemVersionEditor
	{
		public OperatingSystemVersionEditor()
		{
			InitializeComponent();

			// The view model is created after InitializeComponent, which creates Popup, and before
			// the subscription, because ViewModel reads the view model back from
			// Popup.DataContext.
			Popup.DataContext = new OperatingSystemVersionAllViewModel();
			this.ViewModel.PropertyChanged.Published += ViewModelChanged;
		}
		public OperatingSystemVersion? EditValue
		{
			get => (OperatingSystemVersion?) GetValue(EditValueProperty);
			set => SetValue(EditValueProperty, value);
		}
		
		[NotNull] public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof (OperatingSystemVersion?), typeof(OperatingSystemVersionEditor), new FrameworkPropertyMetadata(default, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, EditValueChanged));

		[NotNull]
		private OperatingSystemVersionAllViewModel ViewModel => (OperatingSystemVersionAllViewModel)Popup.DataContext;
		
		private static void EditValueChanged([NotNull] DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var This = (OperatingSystemVersionEditor)d;

			// The callback is static, so the editor that changed is recovered from d to reach its
			// own view model.
			This.ViewModel.SetVersion(This.EditValue);
		}
		
		private FrameworkElement _control;

		private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
		{
			_control = (FrameworkElement) sender;
		}

		private void PopupEdit_OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return) Popup.ClosePopup();
		}

		private void Popup_OnPopupOpened(object sender, RoutedEventArgs e)
		{
			// Depends on FrameworkElement_OnLoaded having stored the element before the popup
			// first opens.
			_control.Focus();
		}

		private void Popup_OnPreviewKeyDown(object sender, [NotNull] KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				Popup.IsPopupOpen = true;
				e.Handled = true;
			}
		}

		private void Popup_OnValidate(object sender, [NotNull] ValidationEventArgs e)
		{
			// Only a null value fails validation; any version that is set is accepted.
			e.IsValid = e.Value != null;
		}
		
		private void ViewModelChanged(object sender, [NotNull] System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.HasProperty(OperatingSystemVersionViewModel.ValueProperty.Name))
			{
				EditValue = ViewModel.Value;
			}
		}
	}
}
