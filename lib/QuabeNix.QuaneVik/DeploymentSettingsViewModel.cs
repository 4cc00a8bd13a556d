using QuabeNix.Data;
using QuabeNix.Preferences;
using QuabeNix.QuaneVik.Integration.ZALVOTOInventory;
using QuabeNix.QuaneVik.SchemaCore;

namespace QuabeNix.QuaneVik
{
	/// <summary>The deployment preferences, kept in the database: the offline policy, i.e. the retry queue settings new deployments start with, and the ZALVOTO Inventory scan after a deployment.</summary>
	public sealed class DeploymentSettingsViewModel : NotifyObject, IPreferencesViewModel
	{
		const string RetryQueueSetting = "Retry Queue Settings";
		const string ScanSetting = "Scan After Deployment";
		const string ScanProfileSetting = "Inventory Scan Profile";

		/// <summary>Names <see cref="ScanAfterDeployment"/> in change notices.</summary>
		[NotNull]
		public static readonly NotifyProperty<DeploymentSettingsViewModel, bool> ScanAfterDeploymentProperty = new NotifyProperty<DeploymentSettingsViewModel, bool>(nameof(ScanAfterDeployment));

		/// <summary>Names <see cref="InventoryScanProfile"/> in change notices; its value is the profile's id.</summary>
		[NotNull]
		public static readonly NotifyProperty<DeploymentSettingsViewModel, InventoryScanProfileId> InventoryScanProfileProperty = new NotifyProperty<DeploymentSettingsViewModel, InventoryScanProfileId>(nameof(InventoryScanProfile));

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

		/// <summary>Whether computers are scanned with ZALVOTO Inventory after a deployment.</summary>
		public bool ScanAfterDeployment
		{
			get => GetValue(ScanAfterDeploymentProperty);
			set => SetValue(ScanAfterDeploymentProperty, value);
		}

		/// <summary>The scan profile of that scan; null: the default profile (or the profiles are not read yet).</summary>
		[CanBeNull]
		public InventoryScanProfileViewModel InventoryScanProfile
		{
			get => InventoryScanProfileViewModel.Get(GetValue(InventoryScanProfileProperty));
			set => SetValue(InventoryScanProfileProperty, value?.Id);
		}

		/// <summary>Whether the settings differ from those saved.</summary>
		public bool IsChanged => (_retryQueueSettings != null && Json != (_saved ?? new RetryQueueSettings().ToTransfer().ToJson()))
			|| ScanAfterDeployment != DatabaseManager.ReadSetting(ScanSetting, null).AsBool()
			|| GetValue(InventoryScanProfileProperty) != DatabaseManager.ReadSetting(ScanProfileSetting, null).AsRowId<InventoryScanProfileId>();

		[NotNull]
		string Json => RetryQueueSettings.Model.ToTransfer().ToJson();

		/// <summary>Saves the settings.</summary>
		public void AcceptChanges()
		{
			_saved = Json;
			DatabaseManager.WriteSetting(RetryQueueSetting, _saved);
			DatabaseManager.WriteSetting(ScanSetting, ScanAfterDeployment.ToString());
			DatabaseManager.WriteSetting(ScanProfileSetting, GetValue(InventoryScanProfileProperty)?.ToString());
		}

		/// <summary>Takes the settings back to those saved.</summary>
		public void RejectChanges()
		{
			_retryQueueSettings = null;
			ScanAfterDeployment = DatabaseManager.ReadSetting(ScanSetting, null).AsBool();
			SetValue(InventoryScanProfileProperty, DatabaseManager.ReadSetting(ScanProfileSetting, null).AsRowId<InventoryScanProfileId>());
			NotifyAllPropertiesChanged();
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Current.RejectChanges);
		}
	}
}
