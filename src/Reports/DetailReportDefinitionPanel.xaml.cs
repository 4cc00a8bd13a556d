/*
 * Holds a report definition panel that rejects a blank name. It also holds a converter that maps a
 * detail report definition id to the matching definition in the manager's list of all detail
 * reports, and maps back again. The ReportSourcePanel attributes tie the panel to two definition
 * view-model types.
 */
using System;
using System.Linq;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.Reports;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using System.Globalization;
using System.Windows.Data;

namespace QuabeNix.QuaneVik.Reports {
    [ReportSourcePanel(typeof(DeploymentDetailReportDefinitionViewModel))]
    [ReportSourcePanel(typeof(DeploymentDetailReportNotificationDefinitionViewModel))]
    public partial class DetailReportDefinitionPanel : AAUserControl
    {
        public DetailReportDefinitionPanel() {
            InitializeComponent();
        }

        private void NameBox_OnValidate( Object sender,
                                         ValidationEventArgs e ) {
            // Ensure that Name isn't left blank.
            var value = e.Value.AsString();
            e.IsValid = value.IsNotEmpty();

            if( !e.IsValid ) {
                e.SetError( "Name cannot be empty" );
            }
        }
    }

    public class ReportDefinitionIdToDefinitionConverter : IValueConverter
    {
        public object Convert( Object value, Type targetType, Object parameter, CultureInfo culture ) {
            // A value that is not a DetailReportDefinitionId becomes null and so matches only a
            // definition whose Id is null; no match returns null.
            return DetailReportDefinitionViewModelManagerBase.AllDetailReports.FirstOrDefault( item => item.Id == value as DetailReportDefinitionId );
        }
        public object ConvertBack( Object value, Type targetType, Object parameter, CultureInfo culture ) {

            var def = value as DetailReportDefinitionViewModel;
            // Anything other than a DetailReportDefinitionViewModel converts back to null.
            return def != null ? def.Id : null;
        }
    }
}
