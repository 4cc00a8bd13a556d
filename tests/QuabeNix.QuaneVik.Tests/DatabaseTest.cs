using System;
using System.IO;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Tests
{
	/// <summary>Starts each test as the program starts: on a database file of its own, with the view models read from it.</summary>
	public abstract class DatabaseTest : IDisposable
	{
		protected DatabaseTest()
		{
			Folder = Path.Combine(Path.GetTempPath(), "QuaneVik.Tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			FileName = Path.Combine(Folder, "Database.db");
			// The product's assembly is loaded first, so that its initializers are found.
			AppViewModel.Current.GetType();
			ViewModelService.Current.InitializeEventListeners();
			Reload();
		}

		protected string Folder { get; }

		protected string FileName { get; }

		public void Dispose()
		{
			DatabaseSettings.Initialize(Path.Combine(Folder, "Closed.db"));
			Directory.Delete(Folder, true);
		}

		/// <summary>Opens the database file again and reads the view models from it, as a new start of the program does.</summary>
		protected void Reload()
		{
			DatabaseSettings.Initialize(FileName);
			AppViewModel.Current.Reload.Execute();
		}
	}
}
