/*
 * One-way converter that finds the step type info for a step view model and returns that type's
 * icon. Any other value gives null, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace QuabeNix.QuaneVik.Packages.Steps
{
  sealed class StepIconUriConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      PackageStepViewModel viewModel = value as PackageStepViewModel;
      if ( viewModel != null )
        return StepTypeInfo.GetForViewModel(viewModel).Icon;
      return null;
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
