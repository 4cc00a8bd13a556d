/*
 * Bar link for the step submenu. It registers BarSubItemLinkControl as the control DevExpress
 * creates for this link type, and it points at the bar item named after NewPackageStepMenu.
 */
using DevExpress.Xpf.Bars;

namespace QuabeNix.QuaneVik.Commands {
    internal sealed class NewPackageStepMenuLink : BarSubItemLink {
        static NewPackageStepMenuLink() {
            BarItemLinkControlCreator.Default.RegisterObject(
                typeof(NewPackageStepMenuLink), typeof(BarSubItemLinkControl), item => new BarSubItemLinkControl());
        }

        public NewPackageStepMenuLink() {
            // The link resolves its item by name, so the bar item must be registered under the
            // NewPackageStepMenu type name.
            BarItemName = typeof(NewPackageStepMenu).Name;
        }
    }
}
