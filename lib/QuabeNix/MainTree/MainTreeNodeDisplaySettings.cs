namespace QuabeNix.MainTree
{
	/// <summary>How a node of the main tree is shown: its sort order among its siblings, and whether it is read-only.</summary>
	public abstract class MainTreeNodeDisplaySettings : NotifyObject, IMainTreeNodeDisplaySettingsEdit
	{
		int _sortOrder;

		/// <summary>Holds the node's settings.</summary>
		protected MainTreeNodeDisplaySettings([NotNull] MainTreeNode node, int sortOrder, bool isReadOnly)
		{
			Node = node;
			_sortOrder = sortOrder;
			IsReadOnly = isReadOnly;
		}

		/// <summary>The node shown.</summary>
		[NotNull]
		public MainTreeNode Node { get; }

		/// <summary>The node's place among its siblings: lower first.</summary>
		public int SortOrder
		{
			get => _sortOrder;
			set
			{
				if (_sortOrder != value)
				{
					_sortOrder = value;
					NotifyPropertyChanged(nameof(SortOrder));
				}
			}
		}

		/// <summary>Whether the node's item can't be changed (e.g. an item of a shared database, or a system page).</summary>
		public bool IsReadOnly { get; }

		/// <summary>Keeps the settings and moves the node to its place among its siblings.</summary>
		public void Save()
		{
			Write();
			Node.ResortInParent();
		}

		/// <summary>Writes the settings to where they are kept.</summary>
		protected abstract void Write();
	}
}
