using System.Linq;
using QuabeNix.Data;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The display settings of a node of the main tree, kept in the database under the node's key.</summary>
	public sealed class TreeNodeDisplaySettings : MainTreeNodeDisplaySettings
	{
		/// <summary>The sort order of each node that has been given one, by node key.</summary>
		[NotNull]
		internal static readonly DatabaseTable Table = new DatabaseTable(1, "TreeNodes", "NodeKey TEXT PRIMARY KEY, SortOrder INTEGER NOT NULL");

		/// <summary>Reads the node's settings; a node never given a sort order has the default one.</summary>
		public TreeNodeDisplaySettings([NotNull] MainTreeNode node, int defaultSortOrder, bool isReadOnly)
			: base(node, ReadSortOrder(node.NodeKey) ?? defaultSortOrder, isReadOnly)
		{
		}

		/// <summary>Forgets the settings of the node's key, e.g. when its item is deleted.</summary>
		internal static void Delete([NotNull] string nodeKey)
		{
			DatabaseManager.Current.Execute("DELETE FROM TreeNodes WHERE NodeKey = @p0", nodeKey);
		}

		/// <inheritdoc />
		protected override void Write()
		{
			DatabaseManager.Current.Execute("INSERT OR REPLACE INTO TreeNodes (NodeKey, SortOrder) VALUES (@p0, @p1)", Node.NodeKey, SortOrder);
		}

		static int? ReadSortOrder([NotNull] string nodeKey)
		{
			return DatabaseManager.Current.Query("SELECT SortOrder FROM TreeNodes WHERE NodeKey = @p0", reader => (int?)reader.GetInt32(0), nodeKey).FirstOrDefault();
		}
	}
}
