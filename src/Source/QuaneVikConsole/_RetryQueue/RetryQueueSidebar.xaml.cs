#region

using System.Windows;
using QuabeNix.Controls;
using QuabeNix.QuaneVik.Sidebar;
using QuabeNix.Windows;

#endregion

namespace QuabeNix.QuaneVik {
	/// <summary>
	/// Interaction logic for RetryQueueSidebar.xaml
	/// </summary>
	public partial class RetryQueueSidebar : AAUserControl {
		public RetryQueueSidebar() {
			InitializeComponent();
		}
	}
}
