using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.Authentication
{
	/// <summary>Chooses saved credentials: a drop-down of <see cref="CredentialsViewModel.AllCredentials"/> whose choice is <see cref="Credentials"/> (bound two-way by default).</summary>
	public class CredentialsSelector : ComboBox
	{
		/// <summary>Identifies <see cref="Credentials"/>.</summary>
		[NotNull]
		public static readonly DependencyProperty CredentialsProperty = DependencyProperty.Register("Credentials", typeof(CredentialsViewModel), typeof(CredentialsSelector),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((CredentialsSelector)d).SelectedItem = e.NewValue));

		/// <summary>Lists the saved credentials by user name.</summary>
		public CredentialsSelector()
		{
			ItemsSource = CredentialsViewModel.AllCredentials;
			DisplayMemberPath = nameof(CredentialsViewModel.UserName);
			MinWidth = 200;
			SelectionChanged += (sender, e) => Credentials = SelectedItem as CredentialsViewModel;
		}

		/// <summary>The chosen credentials; null when none is chosen.</summary>
		[CanBeNull]
		public CredentialsViewModel Credentials
		{
			get => (CredentialsViewModel)GetValue(CredentialsProperty);
			set => SetValue(CredentialsProperty, value);
		}
	}
}
