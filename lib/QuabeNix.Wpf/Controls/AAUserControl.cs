using System.Windows.Controls;

namespace QuabeNix.Controls
{
	/// <summary>Base of the program's user controls.</summary>
	public class AAUserControl : UserControl
	{
		/// <summary>Opens the settings the user left in controls of this type.</summary>
		[NotNull]
		public UISettings Settings()
		{
			return new UISettings(GetType());
		}
	}
}
