using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.Controls
{
	/// <summary>Where the user types a password, shown masked.</summary>
	public class PasswordEditor : ContentControl
	{
		/// <summary>Identifies <see cref="Password"/>, so that it can be bound.</summary>
		[NotNull]
		public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(nameof(Password), typeof(string), typeof(PasswordEditor),
			new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((PasswordEditor)d).ShowPassword((string)e.NewValue)));

		[NotNull]
		readonly PasswordBox _box = new PasswordBox();

		/// <summary>Makes the editor.</summary>
		public PasswordEditor()
		{
			_box.PasswordChanged += (sender, e) => Password = _box.Password;
			Content = _box;
			Focusable = false;
		}

		/// <summary>The password typed.</summary>
		[NotNull]
		public string Password
		{
			get => (string)GetValue(PasswordProperty) ?? string.Empty;
			set => SetValue(PasswordProperty, value ?? string.Empty);
		}

		/// <summary>Puts the keyboard focus in the password box.</summary>
		public new bool Focus()
		{
			return _box.Focus();
		}

		/// <summary>Selects the whole password.</summary>
		public void SelectAll()
		{
			_box.SelectAll();
		}

		void ShowPassword([CanBeNull] string password)
		{
			if (_box.Password != password)
			{
				_box.Password = password ?? string.Empty;
			}
		}
	}
}
