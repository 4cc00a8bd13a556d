/*
 * Code-behind for a schedule list sidebar section; the constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using QuabeNix.Controls;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik.Schedules
{
	public partial class ScheduleListSidebarOptionsSection : AAUserControl
	{
		public ScheduleListSidebarOptionsSection()
		{
			InitializeComponent();
		}
	}
}
