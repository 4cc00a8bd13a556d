using System.Windows.Input;
using QuabeNix.Bars;

namespace QuabeNix.Commands
{
	/// <summary>The menu or tool bar item of the standard Print command.</summary>
	public class PrintMenuItem : CommandMenuBarItem
	{
		/// <summary>Makes the item.</summary>
		public PrintMenuItem()
			: base(ApplicationCommands.Print, "Print")
		{
		}
	}
}
