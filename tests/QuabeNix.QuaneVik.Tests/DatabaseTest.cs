using System;
using System.IO;
using System.Linq;
using System.Threading;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Targets;

namespace QuabeNix.QuaneVik.Tests
{
	/// <summary>Starts each test as the program starts: on a database file of its own, with the view models read from it.</summary>
	public abstract class DatabaseTest : IDisposable
	{
		protected DatabaseTest()
		{
			// A new folder under the temp folder for each test, so no two tests share a database
			// file.
			Folder = Path.Combine(Path.GetTempPath(), "QuaneVik.Tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			FileName = Path.Combine(Folder, "Database.db");
			// No synchronization context, so that the background service's changes are read at once on its thread.
			SynchronizationContext.SetSynchronizationContext(null);
			Reload();
		}

		protected string Folder { get; }

		protected string FileName { get; }

		public void Dispose()
		{
			// The settings are pointed at another file first, so the test's database file is not
			// the current one when its folder is deleted.
			DatabaseSettings.Initialize(Path.Combine(Folder, "Closed.db"));
			Directory.Delete(Folder, true);
		}

		/// <summary>Opens the database file again and reads the view models from it, as a new start of the program does.</summary>
		protected void Reload()
		{
			DatabaseSettings.Initialize(FileName);
			ViewModelService.Current.InitializeEventListeners();
			AppViewModel.Current.Reload.Execute();
		}

		/// <summary>Saves a new target list of the name with the targets.</summary>
		protected static TargetListViewModel NewList(string name, params Target[] targets)
		{
			// The cast picks the constructor overload taking a FolderViewModel; the list gets no
			// folder.
			var list = new TargetListViewModel((FolderViewModel)null) { Name = name };
			list.Targets.AddItems(targets.Select(TargetViewModel.Create));
			list.AcceptChanges();
			return list;
		}
	}
}
