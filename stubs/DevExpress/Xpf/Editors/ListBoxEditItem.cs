// Stand-in for DevExpress WPF controls: an item of a list box editor, built on WPF's ListBoxItem.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
	/// <summary>An item placed directly in a list box.</summary>
	public class ListBoxEditItem : ListBoxItem
	{
	}
}
