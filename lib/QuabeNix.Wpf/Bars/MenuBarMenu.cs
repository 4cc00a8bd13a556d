namespace QuabeNix.Bars
{
	/// <summary>A menu or tool bar item that opens a sub-menu of items (its <c>ItemsSource</c>).</summary>
	public class MenuBarMenu : AAMenuItem
	{
	}
}
