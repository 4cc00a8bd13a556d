namespace QuabeNix.MainTree
{
	/// <summary>A view model of the main tree whose item can be copied.</summary>
	public interface IDuplicatableNode
	{
		/// <summary>Whether the item can be copied now.</summary>
		bool CanDuplicate { get; }

		/// <summary>Saves a copy of the item under the node (null: at the root) and returns the copy's node.</summary>
		[NotNull]
		MainTreeNode Duplicate([CanBeNull] MainTreeNode parentNode);
	}
}
