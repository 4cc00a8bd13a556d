/*
 * A checkable "Enabled" menu item whose check state is bound two-way to whether the command
 * target's selected steps are enabled.
 */
namespace QuabeNix.QuaneVik.Packages.Steps {
    using System.Windows.Data;

    using QuabeNix.Bars;
    using QuabeNix.Converters;
    using QuabeNix.License;

    public class StepIsEnabledMenuItem : CommandCheckMenuBarItem {
        public StepIsEnabledMenuItem() {
            Text = "Enabled";

            SetBinding(IsCheckedProperty, new Binding("CommandTarget.AreSelectedStepsEnabled") {
                                Source = this,
                                Mode = BindingMode.TwoWay
                            });

            // The item is enabled only when all three hold: the license is not in free mode, the
            // data context is not read-only, and the command target has a selected step.
            var multibinding = new MultiBinding { Converter = StandardConverters.AllTrueBooleanConverter };
            multibinding.Bindings.Add(new Binding("IsNotFreeMode") { Source = ProductLicenseViewModel.Current });
            multibinding.Bindings.Add(new Binding("IsNotReadOnly"));
            multibinding.Bindings.Add(new Binding("CommandTarget.SelectedStep") { 
                                Source = this, 
                                Converter = StandardConverters.NotNullToBooleanConverter 
                            });
            SetBinding(IsEnabledProperty, multibinding);
        }
    }
}
