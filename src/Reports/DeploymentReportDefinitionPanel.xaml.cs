/*
 * Hosts the editor for a deployment detail report definition. The panel rejects an empty report
 * name, and a flags converter lets each check box show and toggle one member of a
 * DeploymentDetailReportComputerColumns value. The converter keeps the last value it converted in
 * Columns, so each ConvertBack edits that remembered set rather than rebuilding it from the check
 * box alone.
 */
using System;
using System.Windows;
using System.Windows.Data;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>
	/// Interaction logic for DeploymentReportDefinitionPanel.xaml
	/// </summary>
	[ReportSourcePanel(typeof(DeploymentDetailReportDefinitionViewModel))]
	public partial class DeploymentReportDefinitionPanel
	{
		public DeploymentReportDefinitionPanel()
		{
			InitializeComponent();
		}

		private DeploymentDetailReportDefinitionViewModel DeploymentReportDefinition
		{
			get { return DataContext as DeploymentDetailReportDefinitionViewModel; }
		}

		/// <summary>
		/// Accepts the name only when IsNotEmpty holds for it, and otherwise attaches the error
		/// text that the editor shows.
		/// </summary>
		private void NameBox_OnValidate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
		{
			String name = e.Value.AsString();
			e.IsValid = name.IsNotEmpty();

			if (!e.IsValid) {
				e.SetError("Name cannot be empty");
			}
		}
	}

	internal class ComputerColumnsConverter : DependencyObject, IValueConverter
	{
		public DeploymentDetailReportComputerColumns Columns { get; set; }

		/// <summary>
		/// Check if <paramref name="parameter"/> is contained in <paramref name="value"/>.
		/// y => value & parameter == parameter
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var val = value as DeploymentDetailReportComputerColumns?;
			var para = parameter as DeploymentDetailReportComputerColumns?;

			if (val.HasValue && para.HasValue) {
				// Remembers the whole flag set because ConvertBack receives only a bool, so
				// ConvertBack depends on Convert having run first for the current value.
				Columns = val.Value;
				// With value bits 101 and parameter bits 100 the AND is 100, so the result is
				// true; with parameter bits 010 the AND is 000, so the result is false.
				return (val.Value & para.Value) == para.Value;
			}

			throw new NullReferenceException("value or parameter is null or not of type DeploymentDetailReportComputerColumns. value: {0}  parameter: {1}".FormatWith(value, parameter));
		}

		/// <summary>
		/// When result is false, remove parameter from value, otherwise add it.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var val = value as bool?;
			var para = parameter as DeploymentDetailReportComputerColumns?;
			// If either input is not of the expected type, the remembered Columns is returned
			// unchanged.
			if (val.HasValue && para.HasValue) {
				if (val.Value) {
					Columns |= para.Value;
				}
				else {
					// Clears only the parameter bits: Columns 101 with parameter 100 becomes 001.
					Columns &= ~para.Value;
				}
			}
			return Columns;

		}
	}
}
