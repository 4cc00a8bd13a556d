using System;
using System.IO;
using QuabeNix.Data;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The package library's settings, edited on its preferences page: the library server's address and the approval policy new auto-deploy schedules get.</summary>
	public sealed class PackageLibrarySettingsViewModel : NotifyObject, IPreferencesViewModel
	{
		const string ServerSetting = "Package Library Server";

		const string ApprovalManualSetting = "Auto Deploy Approval Manual";

		const string ApprovalDelaySetting = "Auto Deploy Approval Delay";

		[NotNull]
		string _server = string.Empty;

		bool _isDefaultApprovalManual;

		int _defaultApprovalDelayDays;

		PackageLibrarySettingsViewModel()
		{
		}

		/// <summary>The package library's settings.</summary>
		[NotNull]
		public static PackageLibrarySettingsViewModel Current { get; } = new PackageLibrarySettingsViewModel();

		/// <summary>The saved address of the library server's catalog; by default the stand-in PackageLibrary\catalog.xml beside the program.</summary>
		[NotNull]
		public static Uri SavedServerAddress => new Uri(DatabaseManager.ReadSetting(ServerSetting, null).IfEmpty(Path.Combine(AppContext.BaseDirectory, "PackageLibrary", "catalog.xml")));

		/// <summary>The address (URL or file) of the library server's catalog.</summary>
		[NotNull]
		public string Server
		{
			get => _server;
			set => Set(ref _server, value, nameof(Server));
		}

		/// <summary>Whether new auto-deploy schedules deploy a new version only once it is approved by hand.</summary>
		public bool IsDefaultApprovalManual
		{
			get => _isDefaultApprovalManual;
			set => Set(ref _isDefaultApprovalManual, value, nameof(IsDefaultApprovalManual));
		}

		/// <summary>How many days after its release a new version is approved for new automatic auto-deploy schedules.</summary>
		public int DefaultApprovalDelayDays
		{
			get => _defaultApprovalDelayDays;
			set => Set(ref _defaultApprovalDelayDays, Math.Max(0, value), nameof(DefaultApprovalDelayDays));
		}

		/// <summary>Whether a setting was changed since it was read or saved.</summary>
		public bool IsChanged { get; private set; }

		/// <summary>Saves the settings.</summary>
		public void AcceptChanges()
		{
			DatabaseManager.WriteSetting(ServerSetting, Server);
			DatabaseManager.WriteSetting(ApprovalManualSetting, IsDefaultApprovalManual.ToString());
			DatabaseManager.WriteSetting(ApprovalDelaySetting, DefaultApprovalDelayDays.ToString());
			IsChanged = false;
		}

		/// <summary>Reads the saved settings again.</summary>
		public void RejectChanges()
		{
			Server = SavedServerAddress.IsFile ? SavedServerAddress.LocalPath : SavedServerAddress.ToString();
			IsDefaultApprovalManual = DatabaseManager.ReadSetting(ApprovalManualSetting, null).AsBool();
			DefaultApprovalDelayDays = int.Parse(DatabaseManager.ReadSetting(ApprovalDelaySetting, "7"));
			IsChanged = false;
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Current.RejectChanges);
		}

		void Set<T>(ref T field, T value, [NotNull] string propertyName)
		{
			if (Equals(field, value))
			{
				return;
			}
			field = value;
			IsChanged = true;
			NotifyPropertyChanged(propertyName);
		}
	}
}
