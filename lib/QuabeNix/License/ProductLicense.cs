using System;
using ZALVOTO.Licensing;

namespace QuabeNix.License
{
	/// <summary>
	/// The product's licence. The product starts in Free mode; only the licence server can grant another mode,
	/// in answer to a key (<see cref="Activate"/>) or to a trial request (<see cref="RequestEnterpriseTrial"/>).
	/// </summary>
	public sealed class ProductLicense
	{
		[NotNull]
		readonly LicenseServer _server;

		[NotNull]
		readonly NotifyPublisher _licenseChanged = new NotifyPublisher();

		ProductLicense([NotNull] LicenseServer server)
		{
			_server = server;
		}

		/// <summary>The product's licence.</summary>
		[NotNull]
		public static ProductLicense Current { get; } = new ProductLicense(LicenseServer.Current);

		/// <summary>Published when the mode changes.</summary>
		[NotNull]
		public NotifySubscriber LicenseChanged => _licenseChanged.Subscriber;

		/// <summary>What the licence allows.</summary>
		public LicenseMode Mode { get; private set; } = LicenseMode.Free;

		/// <summary>Whether the mode is a trial.</summary>
		public bool IsTrial { get; private set; }

		/// <summary>Whether the product runs in Free mode.</summary>
		public bool IsFreeMode => Mode == LicenseMode.Free;

		/// <summary>Whether the product runs in Pro or Enterprise mode.</summary>
		public bool IsNotFreeMode => !IsFreeMode;

		/// <summary>Whether the product runs in a mode other than Enterprise.</summary>
		public bool IsNotEnterpriseMode => Mode != LicenseMode.Enterprise;

		/// <summary>The mode for display, e.g. "Free Mode".</summary>
		[NotNull]
		public string ModeText => Mode + " Mode";

		/// <summary>Sends the licence key to the licence server; throws a <see cref="LicenseException"/> with its answer when it refuses the key.</summary>
		public void Activate([NotNull] string licenseKey)
		{
			Apply(_server.Activate(licenseKey.Trim(), Environment.MachineName));
		}

		/// <summary>Asks the licence server for an Enterprise trial; throws a <see cref="LicenseException"/> with its answer when it refuses.</summary>
		public void RequestEnterpriseTrial()
		{
			Apply(_server.RequestEnterpriseTrial(Environment.MachineName));
		}

		void Apply([NotNull] LicenseReply reply)
		{
			if (!reply.IsAccepted)
			{
				throw new LicenseException(reply.Message);
			}
			Mode = Enum.Parse<LicenseMode>(reply.Mode, true);
			IsTrial = reply.IsTrial;
			_licenseChanged.Publish();
		}
	}
}
