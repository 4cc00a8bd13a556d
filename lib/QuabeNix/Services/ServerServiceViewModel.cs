namespace QuabeNix.Services
{
	/// <summary>The background service as the console shows it: its state and user, following <see cref="ServerService"/>.</summary>
	public sealed class ServerServiceViewModel : NotifyObject
	{
		ServerServiceViewModel()
		{
			ServerService.Current.PropertyChanged.Subscribe((sender, e) => NotifyPropertyChanged(e.PropertyName));
		}

		/// <summary>The background service's view model.</summary>
		[NotNull]
		public static ServerServiceViewModel Current { get; } = new ServerServiceViewModel();

		/// <summary>The user whose credentials the service runs as.</summary>
		[NotNull]
		public string UserName => ServerService.Current.UserName;

		/// <summary>"Running", "Starting", "Stopping" or "Stopped".</summary>
		[NotNull]
		public string Status => ServerService.Current.IsStarting ? "Starting" : ServerService.Current.IsBusy ? "Stopping" : ServerService.Current.IsRunning ? "Running" : "Stopped";

		/// <summary>Makes the service run as the user.</summary>
		public void SetUserName([NotNull] string userName)
		{
			ServerService.Current.ResetUserName(userName);
		}
	}
}
