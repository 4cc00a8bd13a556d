using System.Windows;
using QuabeNix.Collections;
using QuabeNix.Controls;
using QuabeNix.Threading;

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
