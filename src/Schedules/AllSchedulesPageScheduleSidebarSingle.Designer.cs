namespace QuabeNix.QuaneVik.Schedules
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

	/// <summary>
	/// Interaction logic for AllSchedulesPageScheduleSidebarSingle.xaml
	/// </summary>
	public partial class AllSchedulesPageScheduleSidebarSingle : IComponentConnector
    {
	}
}
