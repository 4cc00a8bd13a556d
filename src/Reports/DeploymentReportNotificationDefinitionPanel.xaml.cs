/*
 * Code-behind for a report notification panel derived from AAUserControl; the constructor only
 * loads the XAML and adds no logic of its own.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuabeNix.Controls;
using QuabeNix.Reports;
using QuabeNix.Validation;

namespace QuabeNix.QuaneVik.Reports {
    public partial class DeploymentReportNotificationDefinitionPanel
        : AAUserControl
    {
        public DeploymentReportNotificationDefinitionPanel() {
            InitializeComponent();
        }
    }
}
