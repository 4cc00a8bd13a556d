// Stand-in for DevExpress WPF controls: the data of DataControlBase.ItemsSourceChanged.
using System;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The data of <see cref="DataControlBase.ItemsSourceChanged"/>: the rows' source was replaced.</summary>
	public class ItemsSourceChangedEventArgs : EventArgs
	{
	}
}
