using System.Windows.Controls;

namespace QuabeNix.Controls
{
	/// <summary>Where the user types e-mail addresses, separated by semicolons.</summary>
	public class EmailTokenSelector : TextBox
	{
	}
}
