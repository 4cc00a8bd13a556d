using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.MainTree;
using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik
{
	/// <summary>The Retry Queue system item: the computers found offline, waiting to be deployed their package again.</summary>
	public sealed class RetryQueueViewModel : IMainTreeNodeViewModel
	{
		[NotNull]
		readonly ViewModelList<RetryQueuePackageViewModel> _retryQueue = new ViewModelList<RetryQueuePackageViewModel>();

		[NotNull]
		readonly Dictionary<PackageId, ViewModelList<RetryQueuePackageViewModel>> _packageRetryQueues = new Dictionary<PackageId, ViewModelList<RetryQueuePackageViewModel>>();

		RetryQueueViewModel()
		{
			Node = new RetryQueueViewModelNode(this);
			RetryNow = new ViewModelCommand(parameter => Change(parameter, item =>
			{
				item.NextTry = DateTime.Now;
				item.Save();
			}));
			Remove = new ViewModelCommand(parameter => Change(parameter, item => item.Delete()));
		}

		/// <summary>The Retry Queue item.</summary>
		[NotNull]
		public static RetryQueueViewModel Current { get; } = new RetryQueueViewModel();

		/// <summary>The item's node in the main tree.</summary>
		[NotNull]
		public RetryQueueViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>Every computer in the queue.</summary>
		[NotNull]
		public WatchListView<RetryQueuePackageViewModel> RetryQueue => _retryQueue.View;

		/// <summary>Makes the selected computers (the parameter) due at once, for the background service's next pass.</summary>
		[NotNull]
		public ViewModelCommand RetryNow { get; }

		/// <summary>Takes the selected computers (the parameter) out of the queue.</summary>
		[NotNull]
		public ViewModelCommand Remove { get; }

		/// <summary>The computers in the queue for the package.</summary>
		[NotNull]
		public WatchListView<RetryQueuePackageViewModel> GetPackageRetryQueue([CanBeNull] PackageId packageId)
		{
			return PackageRetryQueue(packageId).View;
		}

		/// <summary>Reads the queue again: changed computers are updated, new ones added, those gone removed.</summary>
		public void Refresh()
		{
			var models = RetryQueueComputer.LoadAll();
			var ids = new HashSet<RetryQueueComputerId>(models.Select(item => item.Id));
			_retryQueue.Where(item => !ids.Contains(item.Model.Id)).ToList().ForEach(item =>
			{
				_retryQueue.Remove(item);
				PackageRetryQueue(item.Model.PackageId).Remove(item);
			});
			foreach (var model in models)
			{
				var computer = _retryQueue.FirstOrDefault(item => item.Model.Id == model.Id);
				if (computer == null)
				{
					computer = new RetryQueuePackageViewModel(model);
					_retryQueue.Add(computer);
					PackageRetryQueue(model.PackageId).Add(computer);
				}
				else
				{
					computer.Reset(model);
				}
			}
		}

		[NotNull]
		ViewModelList<RetryQueuePackageViewModel> PackageRetryQueue([CanBeNull] PackageId packageId)
		{
			var key = packageId ?? new PackageId(0);
			if (!_packageRetryQueues.TryGetValue(key, out var retryQueue))
			{
				retryQueue = new ViewModelList<RetryQueuePackageViewModel>();
				_packageRetryQueues[key] = retryQueue;
			}
			return retryQueue;
		}

		void Change([CanBeNull] object parameter, [NotNull] Action<RetryQueueComputer> change)
		{
			((IEnumerable)parameter).OfType<RetryQueuePackageViewModel>().ToList().ForEach(item => change(item.Model));
			Refresh();
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AllSystemItemsViewModel.Current.RootSystemItems.Add(Current);
			AppViewModel.Current.Loading.Subscribe(Current.Refresh);
		}
	}
}
