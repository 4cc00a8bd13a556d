using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuabeNix.Bars
{
	/// <summary>
	/// A menu or tool bar item that opens a sub-menu of items (its <c>ItemsSource</c>); an item that another menu already shows
	/// (items may be listed in several menus, as the recent files are) is shown here through a copy.
	/// </summary>
	public class MenuBarMenu : AAMenuItem
	{
		/// <inheritdoc />
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return base.IsItemItsOwnContainerOverride(item) && VisualTreeHelper.GetParent((DependencyObject)item) == null;
		}

		/// <inheritdoc />
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			if (element != item && item is MenuItem source)
			{
				var copy = (MenuItem)element;
				copy.Header = source.Header;
				copy.Command = source.Command;
				copy.CommandParameter = source.CommandParameter;
			}
		}
	}
}
