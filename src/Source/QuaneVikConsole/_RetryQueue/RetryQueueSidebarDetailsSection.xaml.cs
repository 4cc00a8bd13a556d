#region

using System.Windows;
using System.Windows.Markup;
using QuabeNix.Application.DataProviders;
using QuabeNix.Controls;
using QuabeNix.QuaneVik.Integration;
using QuabeNix.QuaneVik.Sidebar;
using QuabeNix.Windows;

#endregion

namespace QuabeNix.QuaneVik {
	/// <summary>
	/// Interaction logic for RetryQueueSidebarDetailsSection.xaml
	/// </summary>
	public partial class RetryQueueSidebarDetailsSection : AAUserControl {
		public RetryQueueSidebarDetailsSection() {
			InitializeComponent();
		}
	}
}
