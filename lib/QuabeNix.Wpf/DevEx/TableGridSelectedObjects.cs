using System.Collections;
using System.Diagnostics;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.Controls;

namespace QuabeNix.DevEx
{
	/// <summary>The selected rows of type <typeparamref name="T"/> of the <see cref="TableGrid"/> it is set on as SelectedObjects.</summary>
	public class TableGridSelectedObjects<T> : WatchList<T>, ISelectedObjects
	{
		/// <summary>Whether each change of the selection is written to the trace.</summary>
		public bool LogSelectionChanged { get; set; }

		/// <summary>The first selected row, or the default when none is selected.</summary>
		[CanBeNull]
		public T First => Count > 0 ? this[0] : default;

		/// <summary>The selected row when exactly one is selected, else the default.</summary>
		[CanBeNull]
		public T Single => Count == 1 ? this[0] : default;

		void ISelectedObjects.Reset(IEnumerable selectedItems)
		{
			var rows = selectedItems.OfType<T>().ToList();
			var removed = this.Where(item => !rows.Contains(item)).ToList();
			var added = rows.Where(item => !Contains(item)).ToList();
			if (removed.Count + added.Count == 0)
			{
				return;
			}
			if (LogSelectionChanged)
			{
				Trace.WriteLine(GetType().Name + ": " + removed.Count + " unselected, " + added.Count + " selected");
			}
			InBulkChange(() =>
			{
				RemoveItems(removed);
				AddItems(added);
			});
		}
	}
}
