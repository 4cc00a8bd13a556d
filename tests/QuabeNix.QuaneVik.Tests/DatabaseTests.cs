using System.IO;
using System.Linq;
using QuabeNix.Data;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class DatabaseTests : DatabaseTest
	{
		[Fact]
		public void CreatesTheSchemaAtFirstStartAndKeepsWhatIsSavedAcrossAReload()
		{
			var database = DatabaseManager.Current;
			var tables = database.Query("SELECT name FROM sqlite_master WHERE type = 'table'", reader => reader.GetString(0));

			Assert.True(File.Exists(FileName));
			// A database file made at first start must already be at the required schema version,
			// with no upgrade pending.
			Assert.Equal(database.Schema.Version, database.RequiredVersion);
			Assert.False(database.NeedsUpgrade);
			Assert.All(database.Schema.Tables, table => Assert.Contains(table.Name, tables));

			// A setting and a folder are both saved before the reload, so the checks below can
			// only pass if they are read back from the file.
			DatabaseManager.WriteSetting("Startup Wizard Finished", "True");
			new FolderViewModel(new Folder { Name = "Kept" }).AcceptChanges();
			Reload();

			Assert.Equal("True", DatabaseManager.ReadSetting("Startup Wizard Finished", string.Empty));
			Assert.Equal("Kept", FolderViewModel.RootFolders.Single().Name);
		}
	}
}
