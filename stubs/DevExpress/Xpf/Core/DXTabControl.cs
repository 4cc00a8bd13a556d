// Stand-in for DevExpress WPF controls: the tab control, built on WPF's TabControl.
using System;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
	/// <summary>A tab control whose SelectionChanged reports the newly selected tab.</summary>
	public class DXTabControl : TabControl
	{
		/// <summary>Raised when another tab is selected.</summary>
		public new event EventHandler<TabControlSelectionChangedEventArgs> SelectionChanged;

		/// <summary>Raises <see cref="SelectionChanged"/> for the tab control's own selection.</summary>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
			SelectionChanged?.Invoke(this, new TabControlSelectionChangedEventArgs(SelectedItem));
		}
	}
}
