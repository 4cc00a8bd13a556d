using System.Windows.Controls;

namespace QuabeNix.Controls
{
	/// <summary>The program's button.</summary>
	public class AAButton : Button
	{
	}
}
