/*
 * Turns a schedule into a tooltip naming the first reason it cannot run, checking in order for
 * disabled, no enabled trigger and no package. It returns an empty string when all checks pass or
 * the value is not a schedule, and it converts one way only.
 */
using System;
using System.Windows.Data;
using System.Linq;

namespace QuabeNix.QuaneVik.Schedules
{
	internal class ScheduleToTooltipConverter : IValueConverter
	{
		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			var sched = value as ScheduleViewModel;
			if (sched != null) {
				if (!sched.IsEnabled) {
					return "Schedule is not enabled";
				}
				if (!sched.IsEnabledTriggers) {
					return "No trigger enabled";
				}
				if (!sched.Packages.Any()) {
					return "No package attached to schedule";
				}
			}
			return String.Empty;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
