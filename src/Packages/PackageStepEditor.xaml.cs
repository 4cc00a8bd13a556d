/*
 * Hosts a package step's editor in tabbed form and remembers the last selected tab in the tab
 * control's settings. In free license mode the first tab is forced, both on load and when the
 * license switches into free mode. A new, unchanged package or a step without an Id resets the
 * remembered tab to zero.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using QuabeNix.Controls;
using QuabeNix.License;
using DevExpress.Xpf.Core;

namespace QuabeNix.QuaneVik.Packages
{
	internal sealed partial class PackageStepEditor : AAUserControl
	{
		public PackageStepEditor()
		{
			// License notifications may arrive on another thread, and LicenseChanged handles that
			// itself.
			ProductLicenseViewModel.Current.PropertyChanged.Subscribe(LicenseChanged);
			InitializeComponent();
		}

		[UsedImplicitly]
		public FrameworkElement Editor { get { return EditorControl.Content as FrameworkElement; } set { EditorControl.Content = value; } }

		[CanBeNull]
		private PackageStepViewModel PackageStep
		{
			get { return DataContext as PackageStepViewModel; }
		}

		private void LicenseChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!Dispatcher.CheckAccess())
			{
				// Runs the handler again on the UI thread and stops this call.
				Dispatcher.SafeInvoke(() => LicenseChanged(sender, e));
				return;
			}

			if (e.HasProperty(AAProductLicenseViewModel.IsFreeModeProperty.Name) && ProductLicenseViewModel.Current.IsFreeMode)
				Tabs.SelectedIndex = 0;
		}
		
		private void Tabs_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
		{
			// Selection changes made before the control is loaded are not written to the settings.
			if (!IsLoaded)
				return;

			using (var settings = Tabs.Settings())
				settings.WriteInt("Last Tab", Tabs.SelectedIndex);
		}

		private void This_Loaded(object sender, RoutedEventArgs e)
		{
			if (ProductLicenseViewModel.Current.IsFreeMode)
			{
				// In free mode no stored tab is read; the first tab is always shown.
				Tabs.SelectedIndex = 0;
				return;
			}

			using (var settings = Tabs.Settings())
				Tabs.SelectedIndex = settings.ReadInt("Last Tab", Tabs.SelectedIndex).MakeInRange(0, Tabs.Items.Count);
		}

		private void This_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (PackageStep != null)
			{
				// A fresh package nobody has edited yet, or a step with no Id, should open on the
				// first tab.
				if ((PackageStep.Package.IsNew && !PackageStep.Package.IsChanged) || PackageStep.Id == null)
				{
					using (var settings = Tabs.Settings())
						settings.WriteInt("Last Tab", 0);
				}
			}
		}
	}
}
