using System.Linq;
using QuabeNix.Net;
using QuabeNix.QuaneVik.Schedules;
using QuabeNix.QuaneVik.Targets;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class TargetListTests : DatabaseTest
	{
		[Fact]
		public void ListWithComputersAndALinkedListIsSavedReloadedAndResolved()
		{
			// "pc1" repeats "PC1" from the other list in different case. The resolved set below
			// has three names, so duplicates are dropped ignoring case. Which casing survives is
			// not fixed, hence the upper-casing before comparing.
			var linked = NewList("Lab", new TargetComputer("LAB1"), new TargetComputer("pc1"));
			var list = NewList("Office", new TargetComputer("PC1"), new TargetComputer("PC2"), new TargetTargetList(linked.Model));
			Reload();

			var reloaded = TargetListViewModel.Get(list.TargetListId);
			// The linked list appears as one target named "Lab", not expanded. It comes first
			// although it was added last.
			Assert.Equal(new[] { "Lab", "PC1", "PC2" }, reloaded.Targets.Select(item => item.Name));
			Assert.Equal(new[] { "LAB1", "PC1", "PC2" }, reloaded.GetComputers(null).OrderBy(item => item).Select(item => item.ToUpperInvariant()));
		}

		[Fact]
		public void LookupHostNameResolvesLocalhostAndReportsAnUnknownNameAsNotFound()
		{
			Assert.NotNull(Network.LookupHostName("localhost"));
			// The .invalid top-level domain is reserved and never resolves, so this lookup fails
			// without depending on the local network.
			Assert.Null(Network.LookupHostName("no-such-computer.invalid"));
		}

		[Fact]
		public void TargetFiltersKeepAndDropTheNamesTheirRulesSay()
		{
			var filters = TargetFiltersSettingsViewModel.Current;
			filters.AddFilterCommand.Execute(new TargetFilterViewModel { Filter = "*-dc?" });
			filters.AddFilterCommand.Execute(new TargetFilterViewModel { Filter = "office-*", IsInclude = true });
			filters.AcceptChanges();
			Reload();

			// Include matching ignores case. "office-dc1" matches both rules and the exclusion
			// wins. "lab-pc1" matches no include, so once an include exists, unmatched names are
			// rejected.
			TargetFiltersSettingsViewModel.Check("OFFICE-PC1");
			Assert.Throws<TargetExcludedException>(() => TargetFiltersSettingsViewModel.Check("office-dc1"));
			Assert.Throws<TargetExcludedException>(() => TargetFiltersSettingsViewModel.Check("lab-pc1"));
			Assert.Equal(new[] { "*-dc?" }, filters.Exclusions.Select(item => item.Filter));
		}

		[Fact]
		public void DeletingAListThatAScheduleOrAnotherListLinksIsRefused()
		{
			var linked = NewList("Lab", new TargetComputer("LAB1"));
			NewList("Office", new TargetTargetList(linked.Model));
			var scheduled = NewList("Servers", new TargetComputer("SRV1"));
			var schedule = new ScheduleViewModel(new Schedule("Nightly")).Clone();
			schedule.Targets.Add(TargetViewModel.Create(new TargetTargetList(scheduled.Model)));
			schedule.AcceptChanges();

			Assert.Equal("Lab", Assert.Throws<TargetListInUseException>(() => TargetListViewModel.Get(linked.TargetListId).Delete()).TargetListName);
			Assert.Throws<TargetListInUseException>(() => TargetListViewModel.Get(scheduled.TargetListId).Delete());
			// After a refused delete, reloading still finds both lists, so nothing was removed
			// from storage.
			Reload();
			Assert.NotNull(TargetListViewModel.Get(linked.TargetListId));
			Assert.NotNull(TargetListViewModel.Get(scheduled.TargetListId));
		}
	}
}
