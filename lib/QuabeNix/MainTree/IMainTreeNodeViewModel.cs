namespace QuabeNix.MainTree
{
	/// <summary>A view model shown as a node of the main tree.</summary>
	public interface IMainTreeNodeViewModel
	{
		/// <summary>The node that shows the view model.</summary>
		[NotNull]
		MainTreeNode Node { get; }
	}
}
