using System.Windows.Input;
using QuabeNix.Bars;

namespace QuabeNix.Commands
{
	/// <summary>The menu or tool bar item of the standard Paste command.</summary>
	public class PasteMenuItem : CommandMenuBarItem
	{
		/// <summary>Makes the item.</summary>
		public PasteMenuItem()
			: base(ApplicationCommands.Paste, "Paste")
		{
		}
	}
}
