/*
 * Picks the approve-button caption from the current schedule selection, using Package to look up
 * how a single selected schedule is approved.
 */
namespace QuabeNix.QuaneVik.Library
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using QuabeNix.QuaneVik.Schedules;

    public class ScheduleListToApprovalTextConverter : IValueConverter
    {
        /// <summary>
        /// Must be set before a one-item selection is converted, because Convert calls GetSchedule
        /// on it directly.
        /// </summary>
        public AutoDeployPackageViewModel Package { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var selection = value as SelectedSchedulesCollection;

            // Null, non-collection and empty selections all keep this default caption.
            string text = "Approve";
            if (selection != null && selection.Any())
            {
                // For example, three selected schedules give "Approve All" without any lookup.
                if (selection.Count() > 1)
                {
                    text = "Approve All";
                }
                else
                {
                    // A single selection is looked up by id: manual approval gives "Approve Now",
                    // automatic approval gives "Approve Early", and a schedule not found in
                    // Package keeps "Approve".
                    AutoDeploySchedulePackageViewModel schedule = Package.GetSchedule(selection[0].Id);

                    if (schedule != null && schedule.IsApprovalManual)
                        text = "Approve Now";

                    else if (schedule != null && !schedule.IsApprovalManual)
                        text = "Approve Early";
                }
            }

            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
