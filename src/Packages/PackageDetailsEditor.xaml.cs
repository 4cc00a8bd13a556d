/*
 * An editor for package details that keeps a scan caption in step with the deployment settings and
 * remembers whether its retry queue section is expanded. The caption is worked out once in the
 * constructor and again whenever the scan-after-deployment flag or the scan profile changes in the
 * deployment settings. The expanded state is read from UI settings on load and written back each
 * time it changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using QuabeNix.Commands;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.General;
using QuabeNix.QuaneVik.Preferences;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;

namespace QuabeNix.QuaneVik.Packages
{
	internal sealed partial class PackageDetailsEditor
	{
		public PackageDetailsEditor()
		{
			// The Loaded handler is attached before InitializeComponent, so it is in place before
			// any Loaded event can be raised.
			Loaded += PackageDetailsEditor_Loaded;

			InitializeComponent();

			DeploymentSettingsViewModel.Current.PropertyChanged.Subscribe(DeploymentPreferencesChanged);
			// The caption is set right away because the subscription only reacts to later changes.
			UpdateDefaultScanCaption();
		}

		private void BaseEdit_OnCustomDisplayText(object sender, [NotNull] CustomDisplayTextEventArgs e)
		{
			if (e.EditValue is AppliedCopyMode mode)
			{
				e.DisplayText = mode.GetDisplay();
				e.Handled = true;
			}
		}

		private void BaseEdit_OnValidate(object sender, [NotNull] ValidationEventArgs e)
		{
			// Names made only of whitespace count as empty, so a name of three spaces is rejected
			// with this message.
			if (e.Value.AsString().Trim().IsEmpty())
			{
				e.IsValid = false;
				e.ErrorContent = "Name is required";
				e.Handled = true;
			}
		}

		private void DeploymentPreferencesChanged(object sender, [NotNull] PropertyChangedEventArgs e)
		{
			// Changes to any other setting leave the caption as it is.
			if (e.HasProperty(DeploymentSettingsViewModel.ScanAfterDeploymentProperty.Name, DeploymentSettingsViewModel.InventoryScanProfileProperty.Name))
			{
				UpdateDefaultScanCaption();
			}
		}

		private void OpenPerformancePreferences_Click(object sender, RoutedEventArgs e)
		{
			QuabeNix.Preferences.PreferencesWindow.ShowPanel(typeof(PerformanceSettingsViewModel), null);
		}

		private void OpenScanPreferences_Click(object sender, RoutedEventArgs e)
		{
			QuabeNix.Preferences.PreferencesWindow.ShowPanel(typeof(DeploymentSettingsViewModel), null);
		}

		[NotNull] public static readonly DependencyProperty DefaultScanCaptionProperty = DependencyProperty.Register(nameof(DefaultScanCaption), typeof(String), typeof(PackageDetailsEditor), new FrameworkPropertyMetadata(null));

		public String DefaultScanCaption
		{
			get { return (String)GetValue(DefaultScanCaptionProperty); }
			set { SetValue(DefaultScanCaptionProperty, value); }
		}

		private void PackageDetailsEditor_Loaded(object sender, [NotNull] RoutedEventArgs e)
		{
			using var settings = new UISettings(typeof(PackageDetailsEditor));
			// The section stays collapsed when no value has been stored yet.
			_retryQueueSettingsEditor._expander.IsExpanded = settings.ReadBoolean("Is Expanded", false);
		}

		private void UpdateDefaultScanCaption()
		{
			var settings = DeploymentSettingsViewModel.Current;
			if (settings.ScanAfterDeployment)
			{
				// With a profile named Full this gives "Scan with Full"; when the profile string
				// is empty it gives "Scan with (default scan profile)".
				DefaultScanCaption = "Scan with {0}".FormatWith(settings.InventoryScanProfile.AsString().IfEmpty("(default scan profile)"));
			} else
			{
				DefaultScanCaption = "Don't Scan";
			}
		}

		private void _retryQueueSettingsEditor_OnIsExpandedChanged(object sender, [NotNull] EventArgs e)
		{
			// Event arguments of any other type are ignored, so nothing is written.
			if (e is BoolEventArgs ev)
			{
				using (var settings = new UISettings(typeof(PackageDetailsEditor)))
				{
					settings.WriteBoolean("Is Expanded", ev.isExpanded);
				}
			}
		}
	}
}
