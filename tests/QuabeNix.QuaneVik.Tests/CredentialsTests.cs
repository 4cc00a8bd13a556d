using System.Linq;
using QuabeNix.Authentication;
using QuabeNix.Data;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class CredentialsTests : DatabaseTest
	{
		[Fact]
		public void PasswordReadsBackEqualAndIsNotStoredInClear()
		{
			new CredentialsViewModel { UserName = @"CORP\deployer", Password = "S3cret!pass" }.AcceptChanges();
			// Reloading reads from the file, so the password checked next is the saved one, not
			// the one still in memory.
			Reload();

			Assert.Equal("S3cret!pass", CredentialsViewModel.AllCredentials.Single().Password);
			// The raw column must not contain the clear text; this does not check which scheme
			// stores it.
			var stored = DatabaseManager.Current.Query("SELECT Password FROM Credentials", reader => reader.GetString(0)).Single();
			Assert.DoesNotContain("S3cret!pass", stored);
		}
	}
}
