using System.Text.RegularExpressions;

namespace QuabeNix.QuaneVik
{
	/// <summary>A target filter: a computer name pattern ('*' any text, '?' one character, case ignored) that excludes, or includes, the computers it matches.</summary>
	public sealed class TargetFilterViewModel : NotifyObject
	{
		[NotNull]
		static readonly NotifyPublisher<TargetFilterViewModel> _refreshFilters = new NotifyPublisher<TargetFilterViewModel>();

		[NotNull]
		string _filter = string.Empty;

		bool _isInclude;

		/// <summary>Published with the filter just added (null when filters were deleted), so that the lists showing filters select it.</summary>
		[NotNull]
		public static NotifySubscriber<TargetFilterViewModel> RefreshFilters => _refreshFilters.Subscriber;

		/// <summary>The pattern.</summary>
		[NotNull]
		public string Filter
		{
			get => _filter;
			set
			{
				_filter = value.AsString();
				NotifyPropertyChanged(nameof(Filter));
			}
		}

		/// <summary>Whether the filter includes the computers it matches (else it excludes them).</summary>
		public bool IsInclude
		{
			get => _isInclude;
			set
			{
				_isInclude = value;
				NotifyPropertyChanged(nameof(IsInclude));
			}
		}

		/// <summary>Tells whether the computer's name matches the pattern.</summary>
		public bool IsMatch([NotNull] string computerName)
		{
			var pattern = "^" + Regex.Escape(Filter.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
			return Regex.IsMatch(computerName.Trim(), pattern, RegexOptions.IgnoreCase);
		}

		/// <summary>The pattern, as lists show it.</summary>
		public override string ToString()
		{
			return Filter;
		}

		/// <summary>Publishes <see cref="RefreshFilters"/> with the filter.</summary>
		internal static void Refresh([CanBeNull] TargetFilterViewModel filter)
		{
			_refreshFilters.Publish(filter);
		}
	}
}
