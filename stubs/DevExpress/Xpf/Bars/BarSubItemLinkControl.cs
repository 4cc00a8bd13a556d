// Stand-in for DevExpress WPF controls: the control showing a sub-menu link, built on WPF's MenuItem.
using System.Windows.Controls;

namespace DevExpress.Xpf.Bars
{
	/// <summary>The control showing a <see cref="BarSubItemLink"/>: a menu item with a sub-menu.</summary>
	public class BarSubItemLinkControl : MenuItem
	{
	}
}
