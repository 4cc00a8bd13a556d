using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;
using QuabeNix.Output;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>Edits a copy of a report definition in the panels marked for its type (and the mail panel for a notification); OK saves it.</summary>
	public sealed class DetailReportWindow : AADialog
	{
		DetailReportWindow([NotNull] IPrintSourceDefinition definition)
		{
			Title = definition.Name;
			Width = 560;
			Height = 480;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			DataContext = definition;
			var panels = new DockPanel { Margin = new Thickness(10) };
			foreach (var plugin in Plugin<ReportSourcePanelAttribute, FrameworkElement>.GetAll().Where(item => item.Attribute.DefinitionType == definition.GetType()))
			{
				var panel = plugin.Instance;
				DockPanel.SetDock(panel, Dock.Top);
				panels.Children.Add(panel);
			}
			if (definition is DeploymentDetailReportNotificationDefinitionViewModel)
			{
				panels.Children.Add(new DeploymentReportNotificationDefinitionPanel());
			}
			Content = panels;
		}

		/// <summary>Edits a copy of the definition; returns the copy, saved, or null when the user cancels.</summary>
		[CanBeNull]
		public static IPrintSourceDefinition Open([NotNull] IPrintSourceDefinition definition, [CanBeNull] Window owner)
		{
			var copy = definition.Clone();
			var window = new DetailReportWindow(copy) { Owner = owner };
			if (window.ShowDialog() != true)
			{
				return null;
			}
			copy.Save();
			return copy;
		}

		/// <summary>Whether the definition has a name.</summary>
		protected override bool OnCanSaveDialog()
		{
			return ((IPrintSourceDefinition)DataContext).Name.IsNotEmpty();
		}
	}
}
