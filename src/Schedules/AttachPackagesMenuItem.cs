/*
 * Menu item that runs the AttachPackages schedule command with a fixed caption and icon.
 */
using System.Windows;
using QuabeNix.Bars;
using QuabeNix.Controls;
using QuabeNix.QuaneVik.Commands;

namespace QuabeNix.QuaneVik.Schedules
{
	internal class AttachPackagesMenuItem : CommandMenuBarItem
	{
		public AttachPackagesMenuItem()
			: base(ScheduleCommands.AttachPackages, "Attach Packages", ApplicationIcons.AttachPackage)
		{
		}
	}
}
