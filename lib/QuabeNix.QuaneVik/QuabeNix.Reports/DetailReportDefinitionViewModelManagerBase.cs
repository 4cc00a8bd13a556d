using System.Collections.Generic;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.QuaneVik;
using QuabeNix.QuaneVik.Reports;

namespace QuabeNix.Reports
{
	/// <summary>Keeps the view models of the saved report definitions, read on each reload and updated as definitions are saved and deleted.</summary>
	public abstract class DetailReportDefinitionViewModelManagerBase
	{
		/// <summary>
		/// Holds the same view models as _allDetailReports. Saved and Deleted change both together.
		/// </summary>
		[NotNull]
		static readonly Dictionary<DetailReportDefinitionId, DetailReportDefinitionViewModel> _definitions = new Dictionary<DetailReportDefinitionId, DetailReportDefinitionViewModel>();

		[NotNull]
		static readonly ViewModelCollection<DetailReportDefinitionViewModel> _allDetailReports = new ViewModelCollection<DetailReportDefinitionViewModel>();

		/// <summary>The view models of every saved definition.</summary>
		[NotNull]
		public static WatchCollectionView<DetailReportDefinitionViewModel> AllDetailReports => _allDetailReports.View;

		/// <summary>Returns the saved definition of the id, or null.</summary>
		[CanBeNull]
		public static DetailReportDefinitionViewModel Get([CanBeNull] DetailReportDefinitionId id)
		{
			return id == null ? null : _definitions.GetValue(id);
		}

		/// <summary>Returns a name for a copy of the definition that no saved definition has.</summary>
		[NotNull]
		public static string GetCopyName([NotNull] DetailReportDefinition definition)
		{
			return GetDistinctName(definition.Name);
		}

		/// <summary>Returns the name, or when a saved definition has it, the name followed by the first number in parentheses that none has.</summary>
		[NotNull]
		public static string GetDistinctName([NotNull] string name)
		{
			// Compared in the current culture, ignoring case. For example, with "Report" and
			// "Report (2)" taken, the result is "Report (3)".
			var names = new HashSet<string>(_allDetailReports.Select(item => item.Name), System.StringComparer.CurrentCultureIgnoreCase);
			var distinct = name;
			for (var number = 2; names.Contains(distinct); number++)
			{
				distinct = "{0} ({1})".FormatWith(name, number);
			}
			return distinct;
		}

		/// <summary>Updates or adds the view model of a definition just saved.</summary>
		internal static void Saved([NotNull] DetailReportDefinition definition)
		{
			var saved = Get(definition.Id);
			if (saved == null)
			{
				saved = definition.Copy().CreateViewModel();
				_definitions[Assert.NotNull(saved.Id)] = saved;
				_allDetailReports.Add(saved);
			}
			else if (saved.Model != definition)
			{
				saved.Reset(definition.Copy());
			}
		}

		/// <summary>Removes the view model of a definition just deleted.</summary>
		internal static void Deleted([CanBeNull] DetailReportDefinitionId id)
		{
			var saved = Get(id);
			if (saved != null)
			{
				_definitions.Remove(Assert.NotNull(id));
				_allDetailReports.Remove(saved);
			}
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Load);
		}

		static void Load()
		{
			var models = DetailReportDefinition.OpenAll();
			var ids = new HashSet<DetailReportDefinitionId>(models.Select(item => item.Id));
			// ToList is needed because Deleted removes from the collection being walked.
			_allDetailReports.Where(item => !ids.Contains(item.Id)).ToList().ForEach(item => Deleted(item.Id));
			foreach (var model in models)
			{
				var saved = Get(model.Id);
				// A view model is reused only when its model has the same type as the new one.
				// Otherwise it is dropped and Saved builds a fresh one with that model's
				// CreateViewModel.
				if (saved != null && saved.Model.GetType() == model.GetType())
				{
					saved.Reset(model);
				}
				else
				{
					Deleted(model.Id);
					Saved(model);
				}
			}
		}
	}
}
