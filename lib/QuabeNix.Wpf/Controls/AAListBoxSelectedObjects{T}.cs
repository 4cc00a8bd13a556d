using System.Collections;
using System.Linq;
using QuabeNix.Containers;

namespace QuabeNix.Controls
{
	/// <summary>The selected items of an <see cref="AAListBox"/> (set as its <see cref="AAListBox.SelectedObjects"/>), watched: each item leaving or coming in is published.</summary>
	public class AAListBoxSelectedObjects<T> : WatchList<T>, ISelectedObjects
	{
		void ISelectedObjects.Reset(IEnumerable selectedItems)
		{
			var selected = selectedItems.OfType<T>().ToList();
			InBulkChange(() =>
			{
				RemoveWhere(item => !selected.Contains(item));
				foreach (var item in selected.Where(item => !Contains(item)))
				{
					Add(item);
				}
			});
		}
	}
}
