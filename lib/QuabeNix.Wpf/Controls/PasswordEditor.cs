using System.Windows.Controls;

namespace QuabeNix.Controls
{
	/// <summary>Where the user types a password, shown masked.</summary>
	public class PasswordEditor : ContentControl
	{
		[NotNull]
		readonly PasswordBox _box = new PasswordBox();

		/// <summary>Makes the editor.</summary>
		public PasswordEditor()
		{
			Content = _box;
			Focusable = false;
		}

		/// <summary>The password typed.</summary>
		[NotNull]
		public string Password
		{
			get => _box.Password;
			set => _box.Password = value ?? string.Empty;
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
	}
}
