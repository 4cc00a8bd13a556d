/*
 * Group item control that sets its icon image at construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Targets
{
    internal sealed partial class TargetSpiceworksGroupItem
    {
        public TargetSpiceworksGroupItem()
        {
            InitializeComponent();

            Icon.Source = ApplicationIcons.Spiceworks;
            // Freezing makes the shared image read-only and cheaper to render. It is done only
            // when CanFreeze allows, because Freeze throws otherwise.
            if (Icon.Source.CanFreeze)
                Icon.Source.Freeze();
        }
    }
}
