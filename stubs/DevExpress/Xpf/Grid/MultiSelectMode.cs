// Stand-in for DevExpress WPF controls: how many rows a grid lets the user select.
namespace DevExpress.Xpf.Grid
{
	/// <summary>How many rows a grid lets the user select.</summary>
	public enum MultiSelectMode
	{
		/// <summary>One row at a time.</summary>
		None,

		/// <summary>Any number of rows (Ctrl and Shift clicks).</summary>
		Row
	}
}
