namespace QuabeNix.License
{
	/// <summary>The view model of the product's licence, with its commands.</summary>
	public sealed class ProductLicenseViewModel : AAProductLicenseViewModel
	{
		ProductLicenseViewModel()
		{
		}

		/// <summary>The view model of the product's licence.</summary>
		[NotNull]
		public static ProductLicenseViewModel Current { get; } = new ProductLicenseViewModel();

		/// <summary>What can be done with the licence, and what is published when it has been done.</summary>
		[NotNull]
		public ProductLicenseCommands Commands { get; } = new ProductLicenseCommands(License);
	}
}
