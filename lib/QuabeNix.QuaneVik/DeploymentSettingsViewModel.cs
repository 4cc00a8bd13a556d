using QuabeNix.Data;
using QuabeNix.QuaneVik.SchemaCore;

namespace QuabeNix.QuaneVik
{
	/// <summary>The deployment preferences, kept in the database: the offline policy, i.e. the retry queue settings new deployments start with.</summary>
	public sealed class DeploymentSettingsViewModel : NotifyObject
	{
		const string RetryQueueSetting = "Retry Queue Settings";

		[CanBeNull]
		RetryQueueSettingsViewModel _retryQueueSettings;

		DeploymentSettingsViewModel()
		{
		}

		/// <summary>The deployment preferences.</summary>
		[NotNull]
		public static DeploymentSettingsViewModel Current { get; } = new DeploymentSettingsViewModel();

		/// <summary>The retry queue settings of new deployments (the offline policy); each change is saved.</summary>
		[NotNull]
		public RetryQueueSettingsViewModel RetryQueueSettings
		{
			get
			{
				if (_retryQueueSettings == null)
				{
					var json = DatabaseManager.ReadSetting(RetryQueueSetting, null);
					var settings = new RetryQueueSettingsViewModel(json == null ? new RetryQueueSettings() : SchemaCore.RetryQueueSettings.Import(TransferFormat.Json.Parse(json)));
					settings.PropertyChanged.Subscribe((sender, e) => DatabaseManager.WriteSetting(RetryQueueSetting, settings.Model.ToTransfer().ToJson()));
					_retryQueueSettings = settings;
				}
				return _retryQueueSettings;
			}
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(() =>
			{
				Current._retryQueueSettings = null;
				Current.NotifyAllPropertiesChanged();
			});
		}
	}
}
