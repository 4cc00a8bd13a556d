using System.Windows.Input;
using QuabeNix.Bars;

namespace QuabeNix.Commands
{
	/// <summary>The menu or tool bar item of the standard Copy command.</summary>
	public class CopyMenuItem : CommandMenuBarItem
	{
		/// <summary>Makes the item.</summary>
		public CopyMenuItem()
			: base(ApplicationCommands.Copy, "Copy")
		{
		}
	}
}
