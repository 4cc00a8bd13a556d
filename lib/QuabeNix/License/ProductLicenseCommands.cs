namespace QuabeNix.License
{
	/// <summary>What can be done with the product's licence, and what is published when it has been done.</summary>
	public sealed class ProductLicenseCommands
	{
		[NotNull]
		readonly ProductLicense _license;

		[NotNull]
		readonly NotifyPublisher _onGetEnterpriseTrialSuccess = new NotifyPublisher();

		[NotNull]
		readonly NotifyPublisher _onGetEnterpriseTrialExpired = new NotifyPublisher();

		/// <summary>Acts on the licence.</summary>
		public ProductLicenseCommands([NotNull] ProductLicense license)
		{
			_license = license;
		}

		/// <summary>Published when the licence server granted an Enterprise trial.</summary>
		[NotNull]
		public NotifySubscriber OnGetEnterpriseTrialSuccess => _onGetEnterpriseTrialSuccess.Subscriber;

		/// <summary>Published when the licence server refused an Enterprise trial (the licence isn't valid for one).</summary>
		[NotNull]
		public NotifySubscriber OnGetEnterpriseTrialExpired => _onGetEnterpriseTrialExpired.Subscriber;

		/// <summary>Asks the licence server for an Enterprise trial and publishes its answer.</summary>
		public void GetEnterpriseTrial()
		{
			try
			{
				_license.RequestEnterpriseTrial();
			}
			catch (LicenseException)
			{
				_onGetEnterpriseTrialExpired.Publish();
				return;
			}
			_onGetEnterpriseTrialSuccess.Publish();
		}
	}
}
