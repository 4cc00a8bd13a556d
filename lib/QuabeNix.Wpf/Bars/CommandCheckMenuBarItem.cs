namespace QuabeNix.Bars
{
	/// <summary>A menu item that runs a command and shows a check mark, which a click turns on or off.</summary>
	public class CommandCheckMenuBarItem : CommandMenuBarItem
	{
		/// <summary>Makes the item; its command, text and check are set or bound later.</summary>
		public CommandCheckMenuBarItem()
		{
			IsCheckable = true;
		}
	}
}
