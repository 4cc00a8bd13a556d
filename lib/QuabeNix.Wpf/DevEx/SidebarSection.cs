using QuabeNix.Controls;

namespace QuabeNix.DevEx
{
	/// <summary>A section of a page's sidebar, showing details of the selected items.</summary>
	public class SidebarSection : AAUserControl
	{
	}
}
