using System.Windows.Controls;

namespace QuabeNix.Bars
{
	/// <summary>The program's tool bar.</summary>
	public class AAToolBar : ToolBar
	{
	}
}
