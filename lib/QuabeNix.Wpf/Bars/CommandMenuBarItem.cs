using System.Windows.Input;
using System.Windows.Media;

namespace QuabeNix.Bars
{
	/// <summary>A menu or tool bar item that runs a command.</summary>
	public class CommandMenuBarItem : AAMenuItem
	{
		/// <summary>Makes the item; its command and text are set later.</summary>
		public CommandMenuBarItem()
		{
		}

		/// <summary>Makes the item with the text; its command is set later.</summary>
		public CommandMenuBarItem([NotNull] string text)
		{
			Text = text;
		}

		/// <summary>Makes the item of the command, with the text and, when given, the icon.</summary>
		public CommandMenuBarItem([NotNull] ICommand command, [NotNull] string text, [CanBeNull] ImageSource icon = null)
		{
			Command = command;
			Text = text;
			Icon = icon;
		}
	}
}
