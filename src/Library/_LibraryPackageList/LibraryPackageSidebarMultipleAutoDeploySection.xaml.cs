/*
 * User control whose code-behind only initializes its XAML-defined content; it holds no state or
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

using QuabeNix.Controls;
using QuabeNix.Containers;
using QuabeNix.DevEx;

using DevExpress.Xpf.Grid;

namespace QuabeNix.QuaneVik.Library
{
    public partial class LibraryPackageSidebarMultipleAutoDeploySection : AAUserControl
    {
        public LibraryPackageSidebarMultipleAutoDeploySection()
        {
            InitializeComponent();
        }
    }
}
