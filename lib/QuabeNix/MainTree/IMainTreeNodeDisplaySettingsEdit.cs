namespace QuabeNix.MainTree
{
	/// <summary>The editable part of a tree node's display settings.</summary>
	public interface IMainTreeNodeDisplaySettingsEdit
	{
		/// <summary>The node's place among its siblings: lower first.</summary>
		int SortOrder { get; set; }
	}
}
