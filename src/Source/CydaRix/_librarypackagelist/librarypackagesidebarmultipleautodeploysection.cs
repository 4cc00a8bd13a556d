using System.Windows;
using System.Windows.Controls.Primitives;

using QuabeNix.Common;
using QuabeNix.Controls;
using QuabeNix.Containers;
using QuabeNix.DevEx;
using QuabeNix.Internal;
using QuabeNix.Library;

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
