using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Data;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik
{
	/// <summary>
	/// The target filters, kept in the database settings and edited on their preferences page: a computer is excluded when its
	/// name matches an exclusion, or when there are inclusions and it matches none of them.
	/// </summary>
	public sealed class TargetFiltersSettingsViewModel : NotifyObject, IPreferencesViewModel
	{
		const string ExclusionsSetting = "Target Filter Exclusions";
		const string InclusionsSetting = "Target Filter Inclusions";

		TargetFiltersSettingsViewModel()
		{
			AddFilterCommand = new ViewModelCommand(parameter => AddFilter((TargetFilterViewModel)parameter));
			DeleteFiltersCommand = new ViewModelCommand(parameter => DeleteFilters(((IEnumerable)parameter).OfType<TargetFilterViewModel>().ToList()));
		}

		/// <summary>The settings the preferences page edits.</summary>
		[NotNull]
		public static TargetFiltersSettingsViewModel Current { get; } = new TargetFiltersSettingsViewModel();

		/// <summary>The filters that exclude the computers they match.</summary>
		[NotNull]
		public ViewModelList<TargetFilterViewModel> Exclusions { get; } = new ViewModelList<TargetFilterViewModel>();

		/// <summary>The filters that include the computers they match.</summary>
		[NotNull]
		public ViewModelList<TargetFilterViewModel> Inclusions { get; } = new ViewModelList<TargetFilterViewModel>();

		/// <summary>Adds a filter of the pattern and kind of the new filter given (nothing when its pattern is empty or is there already).</summary>
		[NotNull]
		public ViewModelCommand AddFilterCommand { get; }

		/// <summary>Deletes the filters given.</summary>
		[NotNull]
		public ViewModelCommand DeleteFiltersCommand { get; }

		/// <summary>Whether the filters differ from those saved.</summary>
		public bool IsChanged => !Patterns(Exclusions).SequenceEqual(ReadPatterns(ExclusionsSetting)) || !Patterns(Inclusions).SequenceEqual(ReadPatterns(InclusionsSetting));

		/// <summary>Saves the filters.</summary>
		public void AcceptChanges()
		{
			DatabaseManager.WriteSetting(ExclusionsSetting, Patterns(Exclusions).JoinLines());
			DatabaseManager.WriteSetting(InclusionsSetting, Patterns(Inclusions).JoinLines());
		}

		/// <summary>Reads the saved filters again.</summary>
		public void RejectChanges()
		{
			Exclusions.ResetWith(ReadFilters(ExclusionsSetting, false));
			Inclusions.ResetWith(ReadFilters(InclusionsSetting, true));
		}

		/// <summary>Throws a <see cref="TargetExcludedException"/> when the saved filters exclude the computer.</summary>
		public static void Check([NotNull] string computerName)
		{
			var inclusions = ReadFilters(InclusionsSetting, true);
			if (ReadFilters(ExclusionsSetting, false).Any(item => item.IsMatch(computerName)) || (inclusions.Any() && !inclusions.Any(item => item.IsMatch(computerName))))
			{
				throw new TargetExcludedException(computerName);
			}
		}

		void AddFilter([NotNull] TargetFilterViewModel newFilter)
		{
			var filters = newFilter.IsInclude ? Inclusions : Exclusions;
			var pattern = newFilter.Filter.Trim();
			if (pattern.IsEmpty())
			{
				return;
			}
			var filter = filters.FirstOrDefault(item => item.Filter.EqualsIgnoreCase(pattern));
			if (filter == null)
			{
				filter = new TargetFilterViewModel { Filter = pattern, IsInclude = newFilter.IsInclude };
				filters.Add(filter);
			}
			TargetFilterViewModel.Refresh(filter);
		}

		void DeleteFilters([NotNull] List<TargetFilterViewModel> filters)
		{
			filters.ForEach(item => (item.IsInclude ? Inclusions : Exclusions).Remove(item));
			TargetFilterViewModel.Refresh(null);
		}

		[NotNull]
		static IEnumerable<string> Patterns([NotNull] IEnumerable<TargetFilterViewModel> filters)
		{
			return filters.Select(item => item.Filter);
		}

		[NotNull]
		static IEnumerable<string> ReadPatterns([NotNull] string setting)
		{
			return DatabaseManager.ReadSetting(setting, string.Empty).AsString().SplitLines().Where(item => item.IsNotEmpty());
		}

		[NotNull]
		static List<TargetFilterViewModel> ReadFilters([NotNull] string setting, bool isInclude)
		{
			return ReadPatterns(setting).Select(item => new TargetFilterViewModel { Filter = item, IsInclude = isInclude }).ToList();
		}

		/// <summary>Reads the filters of the database at each reload.</summary>
		[ViewModelEventInitializer]
		static void InitializeEventListeners()
		{
			AppViewModel.Current.Loading.Subscribe(() => Current.RejectChanges());
		}
	}
}
