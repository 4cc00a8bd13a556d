// Stand-in for DevExpress WPF controls: where rows were dropped on a grid.
namespace DevExpress.Xpf.Grid.DragDrop
{
	/// <summary>Where dragged rows were dropped.</summary>
	public enum DropTargetType
	{
		/// <summary>Not on a row.</summary>
		None,

		/// <summary>On a column header.</summary>
		Header,

		/// <summary>On a group row.</summary>
		Group,

		/// <summary>On the upper half of a row: before it.</summary>
		Before,

		/// <summary>On the lower half of a row: after it.</summary>
		After
	}
}
