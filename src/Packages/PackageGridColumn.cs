/*
 * Fills a grid column's filter drop-down with an "(All)" entry followed by the packages that
 * handlers of GetPackages put into a shared set. ShowFilterPopup raises the event, sorts the
 * collected packages by path and hands the items to the combo box. Each item's edit value is the
 * filter to apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.DevEx;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace QuabeNix.QuaneVik.Packages
{
	internal class PackageGridColumn : TableGridColumn
	{
		public class GetPackagesArgs : EventArgs
		{
			public ISet<PackageViewModel> Packages { get { return _packages; } }

			/// <summary>
			/// A hash set, so a package added by more than one handler appears only once in the
			/// list.
			/// </summary>
			private readonly HashSet<PackageViewModel> _packages = new HashSet<PackageViewModel>();
		}

		public event EventHandler<GetPackagesArgs> GetPackages;

		protected void OnGetPackages([NotNull] GetPackagesArgs e)
		{
			var handler = GetPackages;
			if (handler != null)
				handler(this, e);
		}

		private IEnumerable<FilterItem> GetPackageFilters()
		{
			var e = new GetPackagesArgs();
			OnGetPackages(e);

			var filters = new List<FilterItem> {
				new FilterItem(this)
			};

			// Sorting on the upper-invariant path makes the order ignore case, so "b/x" sorts
			// after "A/y".
			filters.AddRange(e.Packages.OrderBy(item => item.Path.ToUpperInvariant()).Select(item => new FilterItem(this, item)));

			return filters;
		}

		protected internal override void ShowFilterPopup([NotNull] FilterPopupEventArgs e)
		{
			((LookUpEditBase) e.ComboBoxEdit).ItemsSource = GetPackageFilters();
		}

		private sealed class FilterItem : CustomComboBoxItem
		{
			public FilterItem([NotNull] TableGridColumn column, PackageViewModel package = null)
			{
				if (package == null)
				{
					DisplayValue = "(All)";
					EditValue = new CustomComboBoxItem();
				}
				else
				{
					DisplayValue = package.Path;
					// Matches rows whose column field equals this package object.
					EditValue = new BinaryOperator(column.FieldName, package);
				}
			}
		}
	}
}
