/*
 * Hosts the retry-queue settings group editor. The code-behind only loads the XAML; any behavior
 * comes from the markup and its bindings.
 */
#region

using System.Windows;
using System.Windows.Controls;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Converters;
using QuabeNix.QuaneVik.SchemaCore;
using DevExpress.Xpf.Grid;

#endregion

namespace QuabeNix.QuaneVik {
	/// <summary>
	/// Interaction logic for RetryQueueSettingsGroupEditor.xaml
	/// </summary>
	public partial class RetryQueueSettingsGroupEditor : UserControl {
		public RetryQueueSettingsGroupEditor() {
			InitializeComponent();
		}
	}
}
