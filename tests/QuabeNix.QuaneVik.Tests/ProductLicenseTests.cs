using QuabeNix.License;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class ProductLicenseTests
	{
		[Fact]
		public void StaysInFreeModeWhenAKeyIsEntered()
		{
			var license = ProductLicense.Current;

			// Entering a key throws and leaves the license in free mode, with no trial.
			Assert.Throws<LicenseException>(() => license.Activate("QVIK-PRO1-2345-6789"));

			Assert.True(license.IsFreeMode);
			Assert.True(license.IsNotEnterpriseMode);
			Assert.False(license.IsTrial);
			Assert.Equal("Free Mode", ProductLicenseViewModel.Current.ModeText);
		}
	}
}
