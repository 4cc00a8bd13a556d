/*
 * Shows a modal summary after a package import with three counts: packages not found, Pro-required
 * and Enterprise-required. Open is the entry point: it builds the window, sets the three counts as
 * dependency properties so the markup can bind to them, and blocks while the window is shown over
 * the active window. The two click handlers lead on from the dialog, one to the license command
 * and one to an update check.
 */
using System;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.License;

namespace QuabeNix.QuaneVik.Library
{
	internal partial class PackageImportResultWindow
	{
		public PackageImportResultWindow()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Each count defaults to zero, so a window created without Open shows zeros.
		/// </summary>
		[NotNull] public static readonly DependencyProperty EnterpriseRequiredCountProperty = DependencyProperty.Register(nameof(EnterpriseRequiredCount), typeof (Int32), typeof (PackageImportResultWindow), new FrameworkPropertyMetadata(default(Int32)));

		public Int32 ProRequiredCount
		{
			get { return (Int32) GetValue(ProRequiredCountProperty); }
			set { SetValue(ProRequiredCountProperty, value); }
		}

		[NotNull] public static readonly DependencyProperty ProRequiredCountProperty = DependencyProperty.Register(nameof(ProRequiredCount), typeof (Int32), typeof (PackageImportResultWindow), new FrameworkPropertyMetadata(default(Int32)));

		public Int32 EnterpriseRequiredCount
		{
			get { return (Int32) GetValue(EnterpriseRequiredCountProperty); }
			set { SetValue(EnterpriseRequiredCountProperty, value); }
		}

		[NotNull] public static readonly DependencyProperty NotFoundCountProperty = DependencyProperty.Register(nameof(NotFoundCount), typeof (Int32), typeof (PackageImportResultWindow), new FrameworkPropertyMetadata(default(Int32)));

		public Int32 NotFoundCount
		{
			get { return (Int32) GetValue(NotFoundCountProperty); }
			set { SetValue(NotFoundCountProperty, value); }
		}

		/// <summary>
		/// The counts are set in the object initializer, before ShowDialog, so bindings already see
		/// the final values when the window first renders.
		/// </summary>
		public static void Open([NotNull] Int32 notFoundCount, [NotNull] Int32 proRequiredCount, [NotNull] Int32 enterpriseRequiredCount)
		{
			new PackageImportResultWindow
			{
				NotFoundCount = notFoundCount,
				ProRequiredCount = proRequiredCount,
				EnterpriseRequiredCount = enterpriseRequiredCount
			}.ShowDialog(App.ActiveWindow);
		}

		private void Subscription_Click(object sender, [NotNull] RoutedEventArgs e)
		{
			// The license command is targeted at the application's main window, not at this
			// dialog.
			LicenseCommands.ShowLicense.Execute(null, ((System.Windows.Application) QuabeNix.Application.FrameworkApplication.Current).MainWindow);
		}

		private void UpdateCheck_Click(object sender, [NotNull] RoutedEventArgs e)
		{
			// The update check window is opened with Show, not ShowDialog, so it does not block
			// this dialog.
			new Updating.UpdateCheckWindow().Show();
		}
	}
}
