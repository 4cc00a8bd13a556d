/*
 * Code-behind for the retry-queue sidebar details section. It only loads the XAML layout defined
 * in markup.
 */
#region

using System.Windows;
using System.Windows.Markup;
using QuabeNix.Controls;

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
