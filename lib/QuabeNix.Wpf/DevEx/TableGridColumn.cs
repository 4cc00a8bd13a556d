using DevExpress.Xpf.Grid;

namespace QuabeNix.DevEx
{
	/// <summary>A column of a <see cref="TableGrid"/>.</summary>
	public class TableGridColumn : GridColumn
	{
		[NotNull]
		readonly NotifyEventPublisher<CustomColumnSortEventArgs> _customColumnSort = new NotifyEventPublisher<CustomColumnSortEventArgs>();

		/// <summary>The name the column had before, under which the grid's settings may still hold its sorting.</summary>
		[CanBeNull]
		public string UpgradeColumnName { get; set; }

		/// <summary>Published to compare two rows when the column sorts and its SortMode is Custom.</summary>
		[NotNull]
		public NotifyEventSubscriber<CustomColumnSortEventArgs> CustomColumnSort => _customColumnSort.Subscriber;

		/// <summary>Publishes <see cref="CustomColumnSort"/>.</summary>
		internal void OnCustomColumnSort([NotNull] CustomColumnSortEventArgs e)
		{
			_customColumnSort.Publish(this, e);
		}
	}
}
