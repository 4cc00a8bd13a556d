using System.Collections;
using System.Diagnostics;
using System.Linq;
using QuabeNix.Containers;

namespace QuabeNix.DevEx
{
	/// <summary>The selected rows of type <typeparamref name="T"/> of the <see cref="TableGrid"/> it is set on as SelectedObjects.</summary>
	public class TableGridSelectedObjects<T> : WatchList<T>, ITableGridSelectedObjects
	{
		/// <summary>Whether each change of the selection is written to the trace.</summary>
		public bool LogSelectionChanged { get; set; }

		/// <summary>The first selected row, or the default when none is selected.</summary>
		[CanBeNull]
		public T First => Count > 0 ? this[0] : default;

		/// <summary>The selected row when exactly one is selected, else the default.</summary>
		[CanBeNull]
		public T Single => Count == 1 ? this[0] : default;

		void ITableGridSelectedObjects.Follow(IEnumerable selectedRows)
		{
			var rows = selectedRows.OfType<T>().ToList();
			var removed = this.Where(item => !rows.Contains(item)).ToList();
			var added = rows.Where(item => !Contains(item)).ToList();
			if (LogSelectionChanged && removed.Count + added.Count > 0)
			{
				Trace.WriteLine(string.Format("{0}: {1} unselected, {2} selected", GetType().Name, removed.Count, added.Count));
			}
			if (removed.Count > 0)
			{
				RemoveItems(removed);
			}
			if (added.Count > 0)
			{
				AddItems(added);
			}
		}
	}
}
