using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QuabeNix.Containers;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
	/// <summary>A scan profile of ZALVOTO Inventory, with which computers are scanned after a deployment.</summary>
	public sealed class InventoryScanProfileViewModel
	{
		[NotNull]
		static readonly ViewModelCollection<InventoryScanProfileViewModel> _all = new ViewModelCollection<InventoryScanProfileViewModel>();

		InventoryScanProfileViewModel([NotNull] InventoryScanProfileId id, [NotNull] string name)
		{
			Id = id;
			Name = name;
		}

		/// <summary>The scan profiles of ZALVOTO Inventory as last read (none when it isn't installed).</summary>
		[NotNull]
		public static WatchCollectionView<InventoryScanProfileViewModel> All => _all.View;

		/// <summary>The profile's id.</summary>
		[NotNull]
		public InventoryScanProfileId Id { get; }

		/// <summary>The profile's name.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>Returns the profile of the id, or null.</summary>
		[CanBeNull]
		public static InventoryScanProfileViewModel Get([CanBeNull] InventoryScanProfileId id)
		{
			return _all.FirstOrDefault(item => item.Id == id);
		}

		/// <summary>Reads the profiles again on a background thread; <see cref="All"/> changes on the thread that called.</summary>
		public static void StartRefresh()
		{
			var context = SynchronizationContext.Current;
			Threads.StartBackgroundThread(() =>
			{
				var profiles = Read();
				if (context == null)
				{
					_all.ResetWith(profiles);
				}
				else
				{
					context.Post(state => _all.ResetWith(profiles), null);
				}
			}, "Inventory Scan Profiles");
		}

		/// <summary>Returns the name.</summary>
		public override string ToString()
		{
			return Name;
		}

		[NotNull]
		static List<InventoryScanProfileViewModel> Read()
		{
			var installation = ZALVOTOInventoryInstallation.Current;
			return installation.IsInstalled
				? installation.OpenDatabase().Elements("ScanProfile").Select(item => new InventoryScanProfileViewModel(new InventoryScanProfileId((long)item.Attribute("Id")), (string)item.Attribute("Name"))).ToList()
				: new List<InventoryScanProfileViewModel>();
		}

		/// <summary>Reads the profiles at each reload.</summary>
		[ViewModelEventInitializer]
		static void InitializeEventListeners()
		{
			AppViewModel.Current.Loading.Subscribe(() => _all.ResetWith(Read()));
		}
	}
}
