/*
 * Code-behind for the welcome page. Its documentation link opens the main online documentation.
 * Hyperlinks that raise GoToPage open their own URI, and any other GoToPage source is passed on to
 * the standard navigation command on the parent. Failures while opening are shown as warnings
 * instead of being thrown.
 */
using QuabeNix.Controls;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace QuabeNix.QuaneVik
{
	[PageControl( typeof( WelcomePageViewModel ) )]
	public sealed partial class WelcomePage : AAUserControl
	{
		public static WelcomePage Current
		{
			get
			{
				// Asks the dispatcher for the main window's current page, so this yields null
				// whenever another page is showing.
				return App.Current.Dispatcher.SafeInvokeWait(() => App.MainWindow.CurrentPage as WelcomePage);
			}
		}

		public WelcomePage()
		{
			InitializeComponent();
		}

		// We need to open the main documentation page rather than the hyperlink for Welcome page.
		private void DocumentationLink_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				// Open main documentation page.
				Application.Documentation.OpenOnlineDocumentation();
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void GoToPage_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Only a hyperlink with a non-null NavigateUri is opened as a URL; any other source or
			// a missing URI goes to the else branch.
			var from = e.OriginalSource as Hyperlink;

			if (from != null && from.NavigateUri != null)
			{
				try
				{
					Application.Documentation.OpenUrl(from.NavigateUri.ToString());
				}
				catch (Exception ex)
				{
					Prompt.Warning(ex);
				}
			}
			else
			{
				// Default processing the command
				NavigationCommands.GoToPage.Execute(e.Parameter, this.Parent as IInputElement);
			}
		}
	}
}
