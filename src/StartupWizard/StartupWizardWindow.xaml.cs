/*
 * Hosts the startup wizard, showing three panels one at a time in ContentPanel at _panelIndex.
 * Back and Next move the index, and Next first runs the current panel's own WizardNext command,
 * whose CanExecute also gates the window's. Save, enabled only on the last panel, sends Save to
 * every panel in order and stops at the first IWizardPanel reporting unsaved. Once all pass, it
 * records the finished setting and closes with true, which ShowWindow returns and NeedsToRun later
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuabeNix.Application;
using QuabeNix.Data;
using QuabeNix.Diagnostics;
using QuabeNix.QuaneVik;
using QuabeNix.QuaneVik.Commands;

namespace QuabeNix.QuaneVik.StartupWizard
{
	[PublicAPI]
	internal sealed partial class StartupWizardWindow
	{
		private readonly List<UserControl> _panels = new List<UserControl>();
		private int _panelIndex;


		public StartupWizardWindow()
		{
			InitializeComponent();
			_panels.Add(new WelcomePanel());
			_panels.Add(new LicensePanel());
			_panels.Add(new CredentialsPanel());
			ShowPanel();
		}

		[UsedImplicitly]
		public static StartupWizardWindow Current
		{
			get { return App.Current.Dispatcher.SafeInvokeWait(() => App.Current.Windows.OfType<StartupWizardWindow>().FirstOrDefault()); }
		}

		public static bool NeedsToRun
		{
			// A missing setting reads as empty, which AsBool turns into false, so the wizard runs.
			get { return !DatabaseManager.ReadSetting("Startup Wizard Finished", string.Empty).AsBool(); }
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void SaveBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (_panelIndex == _panels.Count - 1);
		}

		private void SaveBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Save sent to a panel that does not handle it bubbles up here with the panel as
			// source; returning stops the loop from re-entering itself.
			if (e.OriginalSource is UserControl)
			{
				return;
			}
			try
			{
				Prompt.ShowWaitPointer();
				foreach (var panel in _panels)
				{
					// Panels without IWizardPanel still receive Save, but only IWizardPanel panels
					// can halt the finish.
					ApplicationCommands.Save.Execute(null, panel);
					var wizardPanel = panel as IWizardPanel;
					if ((wizardPanel != null) && (!wizardPanel.IsSaved))
					{
						return;
					}
				}
				DatabaseManager.WriteSetting("Startup Wizard Finished", true.ToString());
				this.Close(true);
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void ShowPanel()
		{
			ContentPanel.Children.Clear();
			ContentPanel.Children.Add(_panels[_panelIndex]);
		}

		public static bool ShowWindow()
		{
			var window = new StartupWizardWindow();
			return window.ShowDialog().AsBool();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Activate();
			// Setting then clearing Topmost brings the window to the front without keeping it
			// above other windows.
			Topmost = true;
			Topmost = false;
		}

		private void WizardBackBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (_panelIndex > 0);
		}

		private void WizardBackBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			_panelIndex--;
			ShowPanel();
		}

		private void WizardNextBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Queries sent to a panel that bubble up here are ignored, leaving CanExecute false.
			if (e.OriginalSource is UserControl)
			{
				return;
			}
			if (!IsLoaded)
			{
				return;
			}
			e.CanExecute = (_panelIndex < _panels.Count - 1) && ConsoleCommands.WizardNext.CanExecute(null, _panels[_panelIndex]);
		}

		private void WizardNextBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.OriginalSource is UserControl)
			{
				return;
			}
			try
			{
				ConsoleCommands.WizardNext.Execute(null, _panels[_panelIndex]);
				// Advances only if the panel's Next handler did not throw.
				_panelIndex++;
				ShowPanel();
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}
	}
}
