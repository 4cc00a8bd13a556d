using System.Windows.Input;
using QuabeNix.Bars;

namespace QuabeNix.Commands
{
	/// <summary>The menu or tool bar item of the standard Cut command.</summary>
	public class CutMenuItem : CommandMenuBarItem
	{
		/// <summary>Makes the item.</summary>
		public CutMenuItem()
			: base(ApplicationCommands.Cut, "Cut")
		{
		}
	}
}
