#region

using System.Windows;
using QuabeNix.Controls;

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
