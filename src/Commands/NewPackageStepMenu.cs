/*
 * Builds a "New Step" submenu with one entry for each StepTypeInfo in StepTypeInfo.All. Entries
 * are sorted by group and then by sort order, and a separator is placed wherever the group
 * changes. Each entry's command target is bound to this menu's CommandTarget, so setting the
 * target on the menu reaches every step item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Packages.Steps;
using QuabeNix.QuaneVik.Resources;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class NewPackageStepMenu : MenuBarMenu {
        public NewPackageStepMenu() {
            Text = "_New Step";
            Icon = ApplicationIcons.Step;
            ToolTip = "Add a new Step";

            var items = new List<object>();

            // Tracking starts at Install, so no separator comes before a leading Install group.
            // For groups sorted as Install, Install, B, B, C, separators go only before the first
            // B and the first C.
            var group = PackageStepGroup.Install;
            StepTypeInfo.All
                .OrderBy(item => item.Group)
                .ThenBy(item => item.SortOrder)
                .ForEach(item => {
                             if(item.Group != group) {
                                 group = item.Group;
                                 items.Add(new Separator());
                             }

                             items.Add(CreateMenuItem(item));
                         });

            ItemsSource = items;
        }

        private NewPackageStepMenuItem CreateMenuItem(StepTypeInfo item) {
            var menuItem = new NewPackageStepMenuItem(item);

            // A binding, unlike a copied value, keeps each item's target following later changes
            // to the menu's CommandTarget.
            menuItem.SetBinding(CommandMenuBarItem.CommandTargetProperty,
                                new Binding("CommandTarget") {Source = this});

            return menuItem;
        }
    }
}
