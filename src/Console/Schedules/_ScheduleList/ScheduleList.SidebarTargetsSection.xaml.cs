using System.Windows;
using QuabeNix.Collections;
using QuabeNix.CommandLine;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Internal.License;
using QuabeNix.License;
using QuabeNix.QuaneVik.Apps;
using QuabeNix.QuaneVik.Internal.License;
using QuabeNix.Threading;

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
