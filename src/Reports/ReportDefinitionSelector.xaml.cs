/*
 * A selector control bound two-way to a notification report definition. It can open the mail
 * server settings page of the preferences window, passing the current definition, and when it
 * loads it picks the first combo box entry if no definition is set.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using QuabeNix.Net;
using QuabeNix.Preferences;

using DevExpress.Xpf.Editors;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>
	/// Interaction logic for ReportDefinitionSelector.xaml
	/// </summary>
	public partial class ReportDefinitionSelector
	{
		/// <summary>
		/// BindsTwoWayByDefault sends a value set here back to the bound source unless the binding
		/// says otherwise.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty ReportDefinitionProperty = DependencyProperty.Register("ReportDefinition", typeof(DeploymentDetailReportNotificationDefinitionViewModel), typeof(ReportDefinitionSelector), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public DeploymentDetailReportNotificationDefinitionViewModel ReportDefinition
		{
			get { return (DeploymentDetailReportNotificationDefinitionViewModel)GetValue(ReportDefinitionProperty); }
			set { SetValue(ReportDefinitionProperty, value); }
		}

		public ReportDefinitionSelector()
		{
			InitializeComponent();
		}

		private void CommandBinding_OnExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			PreferencesWindow.ShowPanel(typeof(MailServerSettingsViewModel), ReportDefinition);
		}

		private void ReportDefinitionSelector_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Runs only when nothing is bound; an existing definition is left as it is.
			if (ReportDefinition == null) {
				_comboBox.SelectedIndex = 0;
			}
		}
	}
}
