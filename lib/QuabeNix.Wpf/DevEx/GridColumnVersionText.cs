using System;
using System.Globalization;
using DevExpress.Xpf.Grid;
using DevExpress.XtraGrid;

namespace QuabeNix.DevEx
{
	/// <summary>A column of version numbers such as "10.2.1", sorted part by part as numbers ("1.10" after "1.9").</summary>
	public class GridColumnVersionText : TableGridColumn
	{
		/// <summary>Creates the column.</summary>
		public GridColumnVersionText()
		{
			SortMode = ColumnSortMode.Custom;
			CustomColumnSort.Subscribe(CompareVersions);
		}

		static void CompareVersions(object sender, [NotNull] CustomColumnSortEventArgs e)
		{
			var parts1 = e.Value1.AsString().Split('.');
			var parts2 = e.Value2.AsString().Split('.');
			for (var index = 0; index < Math.Max(parts1.Length, parts2.Length); index++)
			{
				var part1 = index < parts1.Length ? parts1[index].Trim() : "0";
				var part2 = index < parts2.Length ? parts2[index].Trim() : "0";
				var result = long.TryParse(part1, NumberStyles.None, CultureInfo.InvariantCulture, out var number1)
					&& long.TryParse(part2, NumberStyles.None, CultureInfo.InvariantCulture, out var number2)
						? number1.CompareTo(number2)
						: string.Compare(part1, part2, StringComparison.CurrentCultureIgnoreCase);
				if (result != 0)
				{
					e.Result = result;
					break;
				}
			}
			e.Handled = true;
		}
	}
}
