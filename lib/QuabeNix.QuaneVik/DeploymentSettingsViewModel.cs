using QuabeNix.Data;
using QuabeNix.Preferences;
using QuabeNix.QuaneVik.SchemaCore;

namespace QuabeNix.QuaneVik
{
	/// <summary>The deployment preferences, kept in the database: the offline policy, i.e. the retry queue settings new deployments start with.</summary>
	public sealed class DeploymentSettingsViewModel : NotifyObject, IPreferencesViewModel
	{
		const string RetryQueueSetting = "Retry Queue Settings";

		[CanBeNull]
		RetryQueueSettingsViewModel _retryQueueSettings;

		[CanBeNull]
		string _saved;

		DeploymentSettingsViewModel()
		{
		}

		/// <summary>The deployment preferences.</summary>
		[NotNull]
		public static DeploymentSettingsViewModel Current { get; } = new DeploymentSettingsViewModel();

		/// <summary>The retry queue settings of new deployments (the offline policy).</summary>
		[NotNull]
		public RetryQueueSettingsViewModel RetryQueueSettings
		{
			get
			{
				if (_retryQueueSettings == null)
				{
					_saved = DatabaseManager.ReadSetting(RetryQueueSetting, null);
					_retryQueueSettings = new RetryQueueSettingsViewModel(_saved == null ? new RetryQueueSettings() : SchemaCore.RetryQueueSettings.Import(TransferFormat.Json.Parse(_saved)));
				}
				return _retryQueueSettings;
			}
		}

		/// <summary>Whether the settings differ from those saved.</summary>
		public bool IsChanged => _retryQueueSettings != null && Json != (_saved ?? new RetryQueueSettings().ToTransfer().ToJson());

		[NotNull]
		string Json => RetryQueueSettings.Model.ToTransfer().ToJson();

		/// <summary>Saves the settings.</summary>
		public void AcceptChanges()
		{
			_saved = Json;
			DatabaseManager.WriteSetting(RetryQueueSetting, _saved);
		}

		/// <summary>Takes the settings back to those saved.</summary>
		public void RejectChanges()
		{
			_retryQueueSettings = null;
			NotifyAllPropertiesChanged();
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Current.RejectChanges);
		}
	}
}
