namespace QuabeNix.License
{
	/// <summary>The view model of the product's licence: its mode, kept up to date with <see cref="ProductLicense.Current"/>.</summary>
	public abstract class AAProductLicenseViewModel : NotifyObject
	{
		/// <summary>Identifies <see cref="IsFreeMode"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<AAProductLicenseViewModel, bool> IsFreeModeProperty = new ReadOnlyNotifyProperty<AAProductLicenseViewModel, bool>("IsFreeMode");

		/// <summary>Identifies <see cref="IsNotFreeMode"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<AAProductLicenseViewModel, bool> IsNotFreeModeProperty = new ReadOnlyNotifyProperty<AAProductLicenseViewModel, bool>("IsNotFreeMode");

		/// <summary>Identifies <see cref="IsTrial"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<AAProductLicenseViewModel, bool> IsTrialProperty = new ReadOnlyNotifyProperty<AAProductLicenseViewModel, bool>("IsTrial");

		/// <summary>Identifies <see cref="ModeText"/>.</summary>
		[NotNull]
		public static readonly ReadOnlyNotifyProperty<AAProductLicenseViewModel, string> ModeTextProperty = new ReadOnlyNotifyProperty<AAProductLicenseViewModel, string>("ModeText");

		/// <summary>Follows the product's licence.</summary>
		protected AAProductLicenseViewModel()
		{
			License.LicenseChanged.Subscribe(() =>
			{
				NotifyPropertyChanged(IsFreeModeProperty);
				NotifyPropertyChanged(IsNotFreeModeProperty);
				NotifyPropertyChanged(IsTrialProperty);
				NotifyPropertyChanged(ModeTextProperty);
			});
		}

		/// <summary>The product's licence.</summary>
		[NotNull]
		protected static ProductLicense License => ProductLicense.Current;

		/// <summary>Whether the product runs in Free mode.</summary>
		public bool IsFreeMode => License.IsFreeMode;

		/// <summary>Whether the product runs in Pro or Enterprise mode.</summary>
		public bool IsNotFreeMode => License.IsNotFreeMode;

		/// <summary>Whether the mode is a trial.</summary>
		public bool IsTrial => License.IsTrial;

		/// <summary>The mode for display, e.g. "Free Mode".</summary>
		[NotNull]
		public string ModeText => License.ModeText;
	}
}
