using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>Converts a schedule to its entry of the auto-deploy package (<see cref="Package"/>), and a list of schedules to the list of their entries.</summary>
	public sealed class ScheduleToAutoDeployConverter : IValueConverter
	{
		/// <summary>The auto-deploy package whose schedules' entries are converted to.</summary>
		[CanBeNull]
		public AutoDeployPackageViewModel Package { get; set; }

		/// <summary>Returns the package's entry of the schedule, or the entries of the schedules of a list (read when enumerated, so a live selection stays current).</summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is ScheduleViewModel schedule)
			{
				// Null when Package is unset or the package has no entry for this schedule.
				return Package?.GetSchedule(schedule.Id);
			}
			// Lazy and evaluated again on every enumeration. Schedules without an entry are
			// skipped, and a value that is not enumerable gives null.
			return (value as IEnumerable)?.OfType<ScheduleViewModel>().Select(item => Package?.GetSchedule(item.Id)).Where(item => item != null);
		}

		/// <summary>Not supported.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
