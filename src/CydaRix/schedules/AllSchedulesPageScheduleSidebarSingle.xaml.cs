using System.Windows;
using QuabeNix.Controls;
using QuabeNix.WPF.Internal.ViewModels;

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
