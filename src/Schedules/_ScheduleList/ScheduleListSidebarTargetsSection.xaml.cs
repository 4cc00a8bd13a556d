/*
 * Code-behind for the targets sidebar section; the constructor only loads its markup.
 */
using System.Windows;
using QuabeNix.CommandLine;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.License;

namespace QuabeNix.QuaneVik.Schedules
{
	public partial class ScheduleListSidebarTargetsSection : AAUserControl
	{
		public ScheduleListSidebarTargetsSection()
		{
			InitializeComponent();
		}
	}
}
