using System.IO;
using System.Linq;
using QuabeNix.ActiveDirectory;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Integration.ZALVOTOInventory;
using QuabeNix.QuaneVik.Preferences;
using QuabeNix.QuaneVik.Spiceworks;
using QuabeNix.QuaneVik.Targets;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	/// <summary>
	/// Each test saves targets picked from one source and checks two things after a reload: the
	/// stored target names, and the computers they resolve to.
	/// </summary>
	public class IntegrationTests : DatabaseTest
	{
		[Fact]
		public void SpiceworksGroupComputersBecomeTargetsAndALinkedGroupResolvesToThem()
		{
			SpiceworksSettingsViewModel.Current.HostName = "localhost";
			SpiceworksSettingsViewModel.Current.UserName = "admin";
			SpiceworksSettingsViewModel.Current.AcceptChanges();
			var groups = new SpiceworksCacheViewModel(new SpiceworksCache()).Groups;
			var servers = groups.Single(item => item.FriendlyName == "Servers");
			var accounting = groups.Single(item => item.FriendlyName == "Accounting");

			// The group goes in as one linked target, not as its members, so Accounting's
			// computers appear only when the list is resolved.
			var list = NewList("Spiceworks", servers.Computers.Select(item => new TargetComputer(item.HostName)).Append<Target>(new TargetSpiceworksGroup(accounting.FriendlyName, accounting.CollectionId)).ToArray());

			// Target names come back in the reloaded list's own order, not the order they were
			// added. Computers are sorted before the comparison, so only the resolved set matters.
			AssertResolved(list, new[] { "Accounting", "filesrv.corp.example", "mailsrv.corp.example" }, "acct-01.corp.example", "acct-02.corp.example", "filesrv.corp.example", "mailsrv.corp.example");
		}

		[Fact]
		public void InventoryCollectionComputersBecomeTargetsAndALinkedCollectionResolvesToThem()
		{
			var collections = ZALVOTOInventoryNodeViewModel.OpenAll().OfType<ZALVOTOInventoryCollectionViewModel>().ToList();
			var lab = collections.Single(item => item.Model.Path == "Lab");
			var workstations = collections.Single(item => item.Model.Path == @"Collection Library\Workstations");

			var list = NewList("Inventory", lab.Computers.Select(item => new TargetComputer(item.Model.HostName)).Append<Target>(new TargetZALVOTOInventoryCollection(workstations.Model.Path, workstations.Model.Id)).ToArray());

			AssertResolved(list, new[] { @"Collection Library\Workstations", "lab-01.corp.example" }, "acct-01.corp.example", "acct-02.corp.example", "lab-01.corp.example");
		}

		[Fact]
		public void InventoryIsNotInstalledWhenItsDatabaseIsAbsent()
		{
			// No file is created at this path, so the installation must report itself as absent.
			DatabaseManager.WriteSetting("ZALVOTO Inventory Database", Path.Combine(Folder, "Missing.xml"));

			Assert.False(ZALVOTOInventoryInstallation.Current.IsInstalled);
			// Resolving a collection needs the database, so this throws rather than returning no
			// computers.
			Assert.Throws<InvalidOperationException>(() => new TargetZALVOTOInventoryCollection("Lab", 5).GetComputerNames(DateTime.UtcNow));
		}

		[Fact]
		public void ActiveDirectoryPickedComputersBecomeTargetsAndALinkedContainerResolvesToItsComputers()
		{
			var picked = ADLookup.LookupComputers().Select(item => new TargetComputer(item.ADObject.DnsHostName.IfEmpty(item.Name)));
			var container = ADLookup.LookupComputerContainer(out var onlyGroupPolicyContainers);

			var list = NewList("Active Directory", picked.Append<Target>(new TargetActiveDirectory(container, onlyGroupPolicyContainers)).ToArray());

			// sales-01 is both picked directly and a member of Sales, yet it is expected once, so
			// duplicate resolved names collapse.
			AssertResolved(list, new[] { "pc-01.corp.example", "Sales", "sales-01.corp.example" }, "pc-01.corp.example", "sales-01.corp.example", "sales-lt1.corp.example");
		}

		void AssertResolved(TargetListViewModel list, string[] targets, params string[] computers)
		{
			// Reading the list back by id after the reload makes the checks cover stored data, not
			// the instance that built it.
			Reload();
			var reloaded = TargetListViewModel.Get(list.TargetListId);
			Assert.Equal(targets, reloaded.Targets.Select(item => item.Name));
			// Sorting makes the check independent of resolve order.
			Assert.Equal(computers, reloaded.GetComputers(null).OrderBy(item => item));
		}
	}
}
