// Stand-in for DevExpress WPF controls: a link placing a bar item (by name) in a bar or menu.
using System.Windows;

namespace DevExpress.Xpf.Bars
{
	/// <summary>A link to the bar item named <see cref="BarItemName"/>.</summary>
	public class BarItemLink : FrameworkContentElement
	{
		/// <summary>The name of the bar item linked.</summary>
		public string BarItemName { get; set; }
	}
}
