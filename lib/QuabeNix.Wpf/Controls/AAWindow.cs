using System.Windows;

namespace QuabeNix.Controls
{
	/// <summary>Base of the program's windows.</summary>
	public class AAWindow : Window
	{
	}
}
