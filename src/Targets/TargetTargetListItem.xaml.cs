/*
 * Code-behind for a target list item control. It only loads the XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Targets
{
    internal sealed partial class TargetTargetListItem
    {
        public TargetTargetListItem()
        {
            InitializeComponent();
        }
    }
}
