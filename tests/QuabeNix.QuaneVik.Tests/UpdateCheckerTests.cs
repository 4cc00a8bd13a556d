using QuabeNix.Updating;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class UpdateCheckerTests
	{
		[Fact]
		public void FindsAnUpdateOnlyWhenTheServerOffersANewerVersion()
		{
			// The update feed is read from a file next to the test binaries. The version it offers
			// is above 0.9 but not above 1.0.0.0.
			var server = new Uri(Path.Combine(AppContext.BaseDirectory, "UpdateServer", "newest-version.xml"));
			var older = new UpdateChecker(new Version(0, 9), server);
			var running = new UpdateChecker(new Version(1, 0, 0, 0), server);

			older.Check();
			running.Check();

			Assert.Null(older.Error);
			Assert.True(older.IsUpdateAvailable);
			Assert.False(running.IsUpdateAvailable);
			// With no newer version there is no download address.
			Assert.Null(running.DownloadAddress);
		}
	}
}
