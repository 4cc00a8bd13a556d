// Stand-in for DevExpress WPF controls: a link to a sub-menu bar item.
namespace DevExpress.Xpf.Bars
{
	/// <summary>A link to a sub-menu bar item.</summary>
	public class BarSubItemLink : BarItemLink
	{
	}
}
