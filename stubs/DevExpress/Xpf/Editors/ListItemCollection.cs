// Stand-in for DevExpress WPF controls: the item list of a lookup editor.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Editors
{
	/// <summary>The items a lookup editor lists when it has no ItemsSource.</summary>
	public class ListItemCollection : ObservableCollection<object>
	{
		/// <summary>Adds the items at the end.</summary>
		public void AddRange(IEnumerable<object> items)
		{
			foreach (var item in items)
			{
				Add(item);
			}
		}
	}
}
