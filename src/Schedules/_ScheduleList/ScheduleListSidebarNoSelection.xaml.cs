/*
 * Code-behind whose constructor only loads its markup-defined content.
 */
namespace QuabeNix.QuaneVik.Schedules {
	public partial class ScheduleListSidebarNoSelection {
		public ScheduleListSidebarNoSelection() {
			InitializeComponent();
		}
	}
}
