using System.Windows.Input;
using QuabeNix.Bars;

namespace QuabeNix.Commands
{
	/// <summary>The menu or tool bar item of the standard Delete command.</summary>
	public class DeleteMenuItem : CommandMenuBarItem
	{
		/// <summary>Makes the item.</summary>
		public DeleteMenuItem()
			: base(ApplicationCommands.Delete, "Delete")
		{
		}
	}
}
