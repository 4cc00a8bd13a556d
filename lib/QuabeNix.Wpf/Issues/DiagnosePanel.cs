using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;

namespace QuabeNix.Issues
{
	/// <summary>Shows an error: its message and, unless its type only needs displaying, its type and the facts it carried.</summary>
	public sealed class DiagnosePanel : AAUserControl
	{
		/// <summary>Shows the error.</summary>
		public DiagnosePanel([NotNull] Error error)
		{
			var panel = new StackPanel();
			panel.Children.Add(new TextBlock { Text = error.Message, TextWrapping = TextWrapping.Wrap, FontWeight = FontWeights.Bold });
			if (!IsDisplayOnly(error))
			{
				panel.Children.Add(new TextBlock { Text = "Error type: " + error.Type, Margin = new Thickness(0, 8, 0, 0) });
				var facts = error.Data.Select(item => item.Key + ": " + item.Value).JoinLines();
				panel.Children.Add(new TextBlock { Text = facts, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) });
			}
			Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
		}

		/// <summary>The full names of the error types that explain themselves: of these only the message is shown, and no action offered.</summary>
		[NotNull]
		public static ICollection<string> DisplayOnlyErrorTypes { get; } = new HashSet<string>();

		/// <summary>Whether only the error's message is shown (see <see cref="DisplayOnlyErrorTypes"/>).</summary>
		public static bool IsDisplayOnly([NotNull] Error error)
		{
			return DisplayOnlyErrorTypes.Contains(error.Type);
		}
	}
}
