using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuabeNix.Bars
{
	/// <summary>A button that opens its context menu below it when clicked.</summary>
	public class PopupMenuButton : Button
	{
		/// <inheritdoc />
		protected override void OnClick()
		{
			base.OnClick();
			if (ContextMenu != null)
			{
				ContextMenu.PlacementTarget = this;
				ContextMenu.Placement = PlacementMode.Bottom;
				ContextMenu.IsOpen = true;
			}
		}
	}
}
