/*
 * Code-behind for the retry-queue sidebar multiple-selection view. It only loads its XAML markup.
 */
#region

using System.Windows;
using System.Windows.Markup;
using QuabeNix.Controls;

#endregion

namespace QuabeNix.QuaneVik {
	/// <summary>
	/// Interaction logic for RetryQueueSidebarMultipleSelection.xaml
	/// </summary>
	public partial class RetryQueueSidebarMultipleSelection : AAUserControl {
		public RetryQueueSidebarMultipleSelection() {
			InitializeComponent();
		}
	}
}
