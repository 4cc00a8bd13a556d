using System;
using System.Threading;
using Microsoft.Extensions.Hosting;

namespace QuabeNix
{
	/// <summary>Controls the background service that runs the queued deployments: it runs in this process, as the class that <see cref="ServiceName"/> names.</summary>
	public sealed class ServerService : NotifyObject
	{
		/// <summary>The assembly-qualified name of the background service's class, an <see cref="IHostedService"/>.</summary>
		[NotNull]
		public const string ServiceName = "QuaneVik.BackgroundService.DeploymentService, BackgroundService";

		const string SettingsKey = @"SOFTWARE\QuabeNix\QuaneVik\Service";

		[NotNull]
		readonly object _lock = new object();

		[CanBeNull]
		IHostedService _service;

		ServerService()
		{
		}

		/// <summary>The background service.</summary>
		[NotNull]
		public static ServerService Current { get; } = new ServerService();

		/// <summary>Whether the service runs.</summary>
		public bool IsRunning => _service != null;

		/// <summary>Whether the service is being started.</summary>
		public bool IsStarting { get; private set; }

		/// <summary>Whether the service is being stopped.</summary>
		public bool IsBusy { get; private set; }

		/// <summary>The user whose credentials the service runs as; empty when none is set.</summary>
		[NotNull]
		public string UserName
		{
			get
			{
				using (var settings = new RegistrySettings(false, SettingsKey))
				{
					return settings.ReadString("User Name", string.Empty);
				}
			}
		}

		/// <summary>Starts the service, unless it runs.</summary>
		public void Start()
		{
			lock (_lock)
			{
				if (_service != null)
				{
					return;
				}
				SetState(() => IsStarting = true);
				try
				{
					var service = (IHostedService)Activator.CreateInstance(Type.GetType(ServiceName, true));
					service.StartAsync(CancellationToken.None).GetAwaiter().GetResult();
					_service = service;
				}
				finally
				{
					SetState(() => IsStarting = false);
				}
			}
		}

		/// <summary>Stops the service, once what it is doing is done.</summary>
		public void Stop()
		{
			lock (_lock)
			{
				if (_service == null)
				{
					return;
				}
				SetState(() => IsBusy = true);
				try
				{
					_service.StopAsync(CancellationToken.None).GetAwaiter().GetResult();
					_service = null;
				}
				finally
				{
					SetState(() => IsBusy = false);
				}
			}
		}

		/// <summary>Stops the service and starts it again.</summary>
		public void Restart()
		{
			Stop();
			Start();
		}

		/// <summary>Sets the user the service runs as (again, e.g. after the user's password changed).</summary>
		public void ResetUserName([NotNull] string userName)
		{
			using (var settings = new RegistrySettings(false, SettingsKey))
			{
				settings.WriteString("User Name", userName);
			}
			NotifyPropertyChanged(nameof(UserName));
		}

		/// <summary>Whether the service runs as another user than the one named.</summary>
		public bool IsUserNameDifferent([CanBeNull] string userName)
		{
			return !UserName.EqualsIgnoreCase(userName);
		}

		/// <summary>Makes the service run as the user, unless it already does.</summary>
		public void SetUserName([NotNull] string userName)
		{
			if (IsUserNameDifferent(userName))
			{
				ResetUserName(userName);
			}
		}

		/// <summary>Publishes the service's state again, for those showing it to read it anew.</summary>
		public void RefreshRunning()
		{
			NotifyAllPropertiesChanged();
		}

		void SetState([NotNull] Action change)
		{
			change();
			NotifyAllPropertiesChanged();
		}
	}
}
