using System.Collections.Generic;
using System.Linq;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>The condition editor's list of every version of Windows: the checked ones make the condition's value.</summary>
	public sealed class OperatingSystemVersionAllViewModel : OperatingSystemVersionViewModel
	{
		/// <summary>Lists every version, none checked.</summary>
		public OperatingSystemVersionAllViewModel()
		{
			Items = new List<OperatingSystemVersionItemViewModel>
			{
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Windows7, "Windows 7"),
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Windows8, "Windows 8"),
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Windows81, "Windows 8.1"),
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Windows10, "Windows 10"),
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Windows11, "Windows 11"),
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Server2008R2, "Windows Server 2008 R2"),
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Server2012, "Windows Server 2012"),
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Server2012R2, "Windows Server 2012 R2"),
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Server2016, "Windows Server 2016"),
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Server2019, "Windows Server 2019"),
				new OperatingSystemVersionItemViewModel(OperatingSystemVersion.Server2022, "Windows Server 2022"),
			};
			// Each check or uncheck by the user recomputes Value straight away. Without this,
			// Value would only change in SetVersion.
			Items.ForEach(item => item.PropertyChanged.Subscribe((sender, e) => UpdateValue()));
		}

		/// <summary>Every version, in order.</summary>
		[NotNull]
		public IReadOnlyList<OperatingSystemVersionItemViewModel> Items { get; }

		/// <summary>Checks the versions that the condition names; a step without condition (null) runs on every version, so all are checked.</summary>
		public void SetVersion([CanBeNull] OperatingSystemVersion? version)
		{
			// A null version checks every item, which matches a step without a condition.
			Items.ForEach(item => item.IsChecked = version == null || version.Value.HasFlag(item.Version));
			// Value is set once all the checks match the version.
			UpdateValue();
		}

		void UpdateValue()
		{
			var checkedItems = Items.Where(item => item.IsChecked).ToList();
			// No checked item gives null. Otherwise the checked flags are ORed together, e.g.
			// Windows 7 and Windows 10 give 1 | 8 = 9.
			Value = checkedItems.IsEmpty() ? null : checkedItems.Aggregate((OperatingSystemVersion)0, (value, item) => value | item.Version);
		}
	}
}
