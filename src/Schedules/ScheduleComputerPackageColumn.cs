/*
 * Grid column for schedule computers that allows sorting and replaces the filter popup's items.
 * The list starts with "(All)", followed by each distinct PackageDetails in the grid rows, sorted
 * by Path ignoring case. Each package item filters on this column's field being equal to that
 * package.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;

namespace QuabeNix.QuaneVik.Schedules
{
	internal class ScheduleComputerPackageColumn : QuabeNix.DevEx.TableGridColumn
	{
		private sealed class FilterItem : CustomComboBoxItem
		{
			public FilterItem(DevEx.TableGridColumn column, PackageDetailsViewModel package)
			{
				if (package == null)
				{
					DisplayValue = "(All)";
					EditValue = new CustomComboBoxItem();
				}
				else
				{
					DisplayValue = package.Path;
					EditValue = new BinaryOperator(column.FieldName, package);
				}
			}
		}

		public ScheduleComputerPackageColumn()
		{
			AllowSorting = DevExpress.Utils.DefaultBoolean.True;
		}

		protected internal override void ShowFilterPopup(FilterPopupEventArgs e)
		{
			var items = new List<FilterItem>();
			items.Add(new FilterItem(this, null));
			// Distinct uses the default equality of the view models, so rows sharing one package
			// yield one entry.
			items.AddRange(View.Grid.ItemsSource.OfType<ScheduleComputerViewModel>()
				.Select(item => item.PackageDetails)
				.Distinct()
				.OrderBy(item => item.Path, StringComparer.CurrentCultureIgnoreCase)
				.Select(item => new FilterItem(this, item)));
			e.ComboBoxEdit.ItemsSource = items;
			e.Handled = true;
		}
	}

	/// <summary>
	/// Typed grid selected-objects collection for ScheduleComputerViewModel rows, adding no
	/// members.
	/// </summary>
	public class SelectedScheduleComputersCollection : DevEx.TableGridSelectedObjects<ScheduleComputerViewModel>
	{
	}
}
