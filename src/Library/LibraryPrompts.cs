using QuabeNix.License;

namespace QuabeNix.QuaneVik.Library
{
    internal static class LibraryPrompts
    {
        /// <summary>
        /// Static hook, so no instance is needed for the expired-trial warning to appear when the
        /// command publishes.
        /// </summary>
        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            ProductLicenseViewModel.Current.Commands.OnGetEnterpriseTrialExpired.Published += OnGetEnterpriseTrialExpired_Published;
        }

        private static void OnGetEnterpriseTrialExpired_Published()
        {
            Prompt.Warning("Your current license isn't valid for an automatic Enterprise Trial. Please contact sales@vendor.example to obtain a new Enterprise Trial license.");
        }
    }
}
