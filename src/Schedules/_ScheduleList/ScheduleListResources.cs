/*
 * Loads one XAML resource dictionary from a pack URI and exposes six of its templates as static
 * properties. The schedule columns use them, such as the last-run cell template and the last-error
 * display template.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Schedules {

	[PublicAPI]
	public class ScheduleListResources {

		private static readonly DataTemplate _schedulePackageDetailsGridColumnCellTemplate;
		private static readonly DataTemplate _scheduleIdColumn_CellTemplate;
		private static readonly DataTemplate _scheduleEnabledColumn_CellTemplate;
		private static readonly DataTemplate _scheduleNextRunColumn_CellTemplate;
		private static readonly DataTemplate _scheduleLastRunColumn_CellTemplate;
		private static readonly ControlTemplate _scheduleLastErrorMessageColumn_DisplayTemplate;

		public static DataTemplate SchedulePackageDetailsGridColumnCellTemplate {
			get { return _schedulePackageDetailsGridColumnCellTemplate; }
		}

		public static DataTemplate ScheduleIdColumn_CellTemplate {
			get { return _scheduleIdColumn_CellTemplate; }
		}

		public static DataTemplate ScheduleEnabledColumn_CellTemplate {
			get { return _scheduleEnabledColumn_CellTemplate; }
		}

		public static DataTemplate ScheduleNextRunColumn_CellTemplate {
			get { return _scheduleNextRunColumn_CellTemplate; }
		}

		public static DataTemplate ScheduleLastRunColumn_CellTemplate {
			get { return _scheduleLastRunColumn_CellTemplate; }
		}

		public static ControlTemplate ScheduleLastErrorMessageColumn_DisplayTemplate {
			get { return _scheduleLastErrorMessageColumn_DisplayTemplate; }
		}

		/// <summary>
		/// Runs once, before the first use of any static member, so the dictionary is read a single
		/// time per application domain. Each entry is fetched by key and cast to its declared
		/// template type. An entry of another type throws here, and the type then fails with a
		/// TypeInitializationException on every later access.
		/// </summary>
		static ScheduleListResources() {
			var uri = new Uri("pack://application:,,,/CydaRix;component/Schedules/_ScheduleList/ScheduleListResources.xaml", UriKind.RelativeOrAbsolute);
			var dictionary = new ResourceDictionary { Source = uri };

			_schedulePackageDetailsGridColumnCellTemplate = (DataTemplate)dictionary["SchedulePackageDetailsGridColumnCellTemplate"];
			_scheduleIdColumn_CellTemplate = (DataTemplate)dictionary["ScheduleIdColumn_CellTemplate"];
			_scheduleEnabledColumn_CellTemplate = (DataTemplate)dictionary["ScheduleEnabledColumn_CellTemplate"];
			_scheduleNextRunColumn_CellTemplate = (DataTemplate)dictionary["ScheduleNextRunColumn_CellTemplate"];
			_scheduleLastRunColumn_CellTemplate = (DataTemplate)dictionary["ScheduleLastRunColumn_CellTemplate"];
			_scheduleLastErrorMessageColumn_DisplayTemplate = (ControlTemplate)dictionary["ScheduleLastErrorMessageColumn_DisplayTemplate"];
		}

	}
}
