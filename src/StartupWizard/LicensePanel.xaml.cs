/*
 * Wizard step that enables Next only while its license editor reports a valid entry; executing
 * Next does nothing here.
 */
using System;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Diagnostics;

namespace QuabeNix.QuaneVik.StartupWizard
{
	internal sealed partial class LicensePanel
	{
		public LicensePanel()
		{
			InitializeComponent();
		}

		private void WizardNextBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			// Next stays disabled until the panel has loaded.
			if (!IsLoaded)
			{
				return;
			}
			try
			{
				e.CanExecute = Editor.IsValid;
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		private void WizardNextBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}
	}
}
