/*
 * Code-behind for a schedule sidebar; it only loads its XAML content.
 */
using System.Windows;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Schedules
{
	public partial class AllSchedulesPageScheduleSidebarSingle
	{
		public AllSchedulesPageScheduleSidebarSingle()
		{
			InitializeComponent();
		}
	}
}
