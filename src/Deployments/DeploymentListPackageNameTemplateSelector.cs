/*
 * Chooses the template for a deployment's package name cell. If the cell is inside a
 * DeploymentList whose Package is set and differs from the row's own package, it returns the
 * "PackageNameNested" resource. A missing list, a list with no package, or a matching package
 * falls back to the base selection.
 */
namespace QuabeNix.QuaneVik.Deployments
{
    using System.Windows;
    using System.Windows.Controls;
    using QuabeNix.Controls;
    using DevExpress.Xpf.Grid;

    public class DeploymentListPackageNameTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            EditGridCellData data = item as EditGridCellData;
            FrameworkElement element = container as FrameworkElement;
            if (data != null && element != null)
            {
                // The list is found by walking up from the cell container, so the selector only
                // reacts inside a DeploymentList.
                DeploymentList list = container.GetAncestor<DeploymentList>();
                DeploymentViewModel deployment = data.RowData.Row as DeploymentViewModel;
                if (list != null && deployment != null && list.Package != null && list.Package != deployment.Package)
                {
                    return element.FindResource("PackageNameNested") as DataTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
