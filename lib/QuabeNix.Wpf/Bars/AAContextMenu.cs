using System.Windows.Controls;

namespace QuabeNix.Bars
{
	/// <summary>The program's context menu.</summary>
	public class AAContextMenu : ContextMenu
	{
	}
}
