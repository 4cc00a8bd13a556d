/*
 * Code-behind whose constructor only loads the sidebar section's markup.
 */
using System.Windows;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Schedules
{
	public partial class ScheduleListSidebarPackagesSection : AAUserControl
	{
		public ScheduleListSidebarPackagesSection()
		{
			InitializeComponent();
		}
	}
}
