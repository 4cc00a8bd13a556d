using System;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.Spiceworks;

namespace QuabeNix.QuaneVik.Spiceworks
{
	/// <summary>The cached Spiceworks groups, read again from the server when the cache is older than the settings' interval, with the state of that sync.</summary>
	public sealed class SpiceworksCacheViewModel : NotifyObject
	{
		[NotNull]
		readonly SpiceworksCache _model;

		[NotNull]
		readonly ViewModelSortedList<SpiceworksGroupViewModel> _groups = new ViewModelSortedList<SpiceworksGroupViewModel>();

		/// <summary>Shows the cache, first reading it from the server when it is out of date.</summary>
		public SpiceworksCacheViewModel([NotNull] SpiceworksCache model)
		{
			_model = model;
			var lastSync = model.LastSync;
			if (lastSync == null || DateTime.UtcNow - lastSync > SpiceworksSettings.Current.Interval)
			{
				try
				{
					model.Sync();
				}
				catch (Exception x)
				{
					Error = "The Spiceworks server couldn't be read: " + x.Message;
				}
			}
			_groups.AddItems(model.LoadGroups().Select(item => new SpiceworksGroupViewModel(item)));
		}

		/// <summary>The cached groups, by name.</summary>
		[NotNull]
		public WatchListView<SpiceworksGroupViewModel> Groups => _groups.View;

		/// <summary>When the groups were last read from the server (UTC); null when never.</summary>
		public DateTime? LastSync => _model.LastSync;

		/// <summary>Why the last read from the server failed; null when it didn't.</summary>
		[CanBeNull]
		public string Error { get; }
	}
}
