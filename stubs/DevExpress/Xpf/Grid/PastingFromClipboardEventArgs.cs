// Stand-in for DevExpress WPF controls: the data of DataControlBase.PastingFromClipboard.
using System;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The data of <see cref="DataControlBase.PastingFromClipboard"/>.</summary>
	public class PastingFromClipboardEventArgs : EventArgs
	{
		/// <summary>Set when the paste was done, so that the Ctrl+V key goes no further.</summary>
		public bool Handled { get; set; }
	}
}
