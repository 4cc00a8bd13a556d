/*
 * Sidebar panel for one selected deployment that exposes that deployment's computers as a
 * read-only dependency property. Each data context change replaces Computers with a new collection
 * built from the new deployment, or with null when the context is not a deployment. Every change
 * of the property is re-raised as the ComputersChanged event.
 */
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;
using DevExpress.Xpf.Grid;

namespace QuabeNix.QuaneVik.Deployments
{
    public partial class DeploymentListSidebarSingleSelection : AAUserControl
    {
        /// <summary>
        /// Registered as read-only, so only this class can write it, through the private setter
        /// with this key. The metadata sends every change to OnComputersChanged.
        /// </summary>
        [NotNull] static readonly DependencyPropertyKey _computersProperty =
            DependencyProperty.RegisterReadOnly(
                "Computers",
                typeof(DeploymentComputerViewModelCollection),
                typeof(DeploymentListSidebarSingleSelection),
                new FrameworkPropertyMetadata(null, OnComputersChanged));

        public DeploymentListSidebarSingleSelection()
        {
            InitializeComponent();
        }

        public DeploymentComputerViewModelCollection Computers
        {
            get { return (DeploymentComputerViewModelCollection) GetValue(ComputersProperty); }
            private set { SetValue(_computersProperty, value); }
        }

        public static DependencyProperty ComputersProperty { get { return _computersProperty.DependencyProperty; } }

        public event DependencyPropertyChangedEventHandler ComputersChanged;

        static void OnComputersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DependencyPropertyChangedEventHandler handler = ((DeploymentListSidebarSingleSelection) d).ComputersChanged;
            if (handler != null)
            {
                handler(d, e);
            }
        }

        /// <summary>
        /// Clearing first means switching from deployment A to deployment B raises ComputersChanged
        /// twice: from A's collection to null, then from null to a new collection for B.
        /// </summary>
        void This_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Computers = null;
            DeploymentViewModel deployment = e.NewValue as DeploymentViewModel;
            if (deployment != null)
            {
                Computers = new DeploymentComputerViewModelCollection(deployment);
            }
        }
    }
}
