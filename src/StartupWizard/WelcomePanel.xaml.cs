/*
 * Opening wizard step with no input: Next is always enabled, even before load, and executing it
 * does nothing.
 */
using System.Windows.Input;

namespace QuabeNix.QuaneVik.StartupWizard
{
	internal sealed partial class WelcomePanel
	{
		public WelcomePanel()
		{
			InitializeComponent();
		}

		private void WizardNextBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void WizardNextBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}
	}
}
