using DevExpress.Xpf.Grid;
using QuabeNix.Output;

namespace QuabeNix.DevEx
{
	/// <summary>The view of a <see cref="TableGrid"/>.</summary>
	public class TableGridView : TableView
	{
		/// <summary>The grid showing the view.</summary>
		public new TableGrid Grid => (TableGrid)base.Grid;

		/// <summary>Selects the row alone and focuses it (null: selects none).</summary>
		public void SelectOneRow([CanBeNull] object row)
		{
			Grid.UnselectAll();
			Grid.SelectedItem = row;
			Grid.CurrentItem = row;
		}

		/// <summary>Adds the row to the selection.</summary>
		public void SelectRowObject([NotNull] object row)
		{
			Grid.AddSelectRows(row);
		}

		/// <summary>Sorts the rows again by the sorting columns, after their values changed.</summary>
		public void ReapplySort()
		{
			Grid.RefreshData();
		}

		/// <summary>Keeps the grid from being exported, leaving the Export command to the elements around it.</summary>
		public void DisableExport()
		{
			OutputManager.SetIsExportable(this, false);
		}
	}
}
