using System;
using System.Threading;
using QuabeNix.QuaneVik.Schedules;

namespace QuabeNix.QuaneVik.ServerConnection
{
	/// <summary>
	/// What the background service tells the console: each change it makes is read again by the view models on the thread that owns
	/// them (the one that read them; changes are read at once where that thread has no synchronization context).
	/// </summary>
	public static class ServiceConnection
	{
		[CanBeNull]
		static SynchronizationContext _console;

		static bool _attached;

		/// <summary>Tells that the deployment of the id (its status, computers or steps) changed, or was added.</summary>
		public static void DeploymentChanged([NotNull] DeploymentId id)
		{
			Post(() => DeploymentViewModel.Refresh(id));
		}

		/// <summary>Tells that the schedule of the id was started.</summary>
		public static void ScheduleChanged([NotNull] ScheduleId id)
		{
			Post(() => ScheduleViewModel.Refresh(id));
		}

		/// <summary>Tells that computers entered or left the retry queue, or their next try changed.</summary>
		public static void RetryQueueChanged()
		{
			Post(RetryQueueViewModel.Current.Refresh);
		}

		/// <summary>Takes the calling thread as the one that owns the view models.</summary>
		internal static void Attach()
		{
			_console = SynchronizationContext.Current;
			_attached = true;
		}

		/// <summary>Hands the change on; before the view models are first read it is dropped, as that reading takes it in.</summary>
		static void Post([NotNull] Action action)
		{
			if (!_attached)
			{
				return;
			}
			if (_console == null)
			{
				action();
			}
			else
			{
				_console.Post(state => action(), null);
			}
		}
	}
}
