using System.Windows.Input;
using QuabeNix.Bars;

namespace QuabeNix.Commands
{
	/// <summary>The menu or tool bar item of the standard Help command.</summary>
	public class HelpMenuItem : CommandMenuBarItem
	{
		/// <summary>Makes the item.</summary>
		public HelpMenuItem()
			: base(ApplicationCommands.Help, "Help")
		{
		}
	}
}
