using QuabeNix.Bars;
using QuabeNix.Commands;
using QuabeNix.Controls;
using QuabeNix.Resources;

namespace QuabeNix.QuaneVik.Commands
{
    /// <summary>
    /// Each menu item pairs one ConsoleCommands command with a label and icon; what runs is decided
    /// by that command's handler.
    /// </summary>
    internal sealed class AbortMenuItem : CommandMenuBarItem
    {
        public AbortMenuItem()
            : base(ConsoleCommands.Abort, "Abort", StandardIcons.Stop32)
        {
        }
    }

    internal sealed class AddLinkActiveDirectoryMenuItem : CommandMenuBarItem
    {
        public AddLinkActiveDirectoryMenuItem()
            : base(ConsoleCommands.AddLinkActiveDirectory, "Active Directory Container", ApplicationIcons.ActiveDirectory)
        {
        }
    }

    internal sealed class AddLinkZALVOTOInventoryMenuItem : CommandMenuBarItem
    {
        public AddLinkZALVOTOInventoryMenuItem()
            : base(ConsoleCommands.AddLinkZALVOTOInventory, "ZALVOTO Inventory Collection", ApplicationIcons.ZALVOTOInventory)
        {
        }
    }

    internal sealed class AddLinkSpiceworksGroupMenuItem : CommandMenuBarItem
    {
        public AddLinkSpiceworksGroupMenuItem()
            : base(ConsoleCommands.AddLinkSpiceworksGroup, "Spiceworks Group", ApplicationIcons.Spiceworks)
        {
        }
    }

    /// <summary>
    /// Adds a link to a target list, using the same naming pattern as the other AddLink items.
    /// </summary>
    internal sealed class AddLinkTargetListMenuItem : CommandMenuBarItem
    {
        public AddLinkTargetListMenuItem()
            : base(ConsoleCommands.AddLinkTargetList, "Target List", ApplicationIcons.TargetList)
        {
        }
    }
}
