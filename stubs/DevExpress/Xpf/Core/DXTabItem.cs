// Stand-in for DevExpress WPF controls: a tab of DXTabControl, built on WPF's TabItem.
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
	/// <summary>A tab of a <see cref="DXTabControl"/>.</summary>
	public class DXTabItem : TabItem
	{
	}
}
