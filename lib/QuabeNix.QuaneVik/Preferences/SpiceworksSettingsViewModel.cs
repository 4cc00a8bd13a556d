using System;
using QuabeNix.Preferences;
using QuabeNix.QuaneVik.Spiceworks;
using QuabeNix.Spiceworks;

namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The Spiceworks settings as their preferences page edits them: the server's address, the user and how often the cache is read again.</summary>
	public sealed class SpiceworksSettingsViewModel : NotifyObject, IPreferencesViewModel
	{
		[NotNull]
		string _hostName = string.Empty;

		int _port;

		[NotNull]
		string _userName = string.Empty;

		TimeSpan _interval;

		/// <summary>
		/// Private, so Current is the only instance.
		/// </summary>
		SpiceworksSettingsViewModel()
		{
		}

		/// <summary>The settings the preferences page edits.</summary>
		[NotNull]
		public static SpiceworksSettingsViewModel Current { get; } = new SpiceworksSettingsViewModel();

		/// <summary>The server's host name.</summary>
		[NotNull]
		public string HostName
		{
			get => _hostName;
			set
			{
				// Trimmed on every set, including from RejectChanges, so IsChanged compares
				// trimmed text.
				_hostName = value.AsString().Trim();
				NotifyPropertyChanged(nameof(HostName));
			}
		}

		/// <summary>The server's port.</summary>
		public int Port
		{
			get => _port;
			set
			{
				_port = value;
				NotifyPropertyChanged(nameof(Port));
			}
		}

		/// <summary>The user the console signs in to the server as.</summary>
		[NotNull]
		public string UserName
		{
			get => _userName;
			set
			{
				_userName = value.AsString().Trim();
				NotifyPropertyChanged(nameof(UserName));
			}
		}

		/// <summary>How old the cache may get before it is read again from the server.</summary>
		public TimeSpan Interval
		{
			get => _interval;
			set
			{
				_interval = value;
				NotifyPropertyChanged(nameof(Interval));
			}
		}

		/// <summary>Whether the settings differ from those saved.</summary>
		public bool IsChanged
		{
			get
			{
				var saved = SpiceworksSettings.Current;
				// Any one field differing from the saved settings counts as a change.
				return HostName != saved.HostName || Port != saved.Port || UserName != saved.UserName || Interval != saved.Interval;
			}
		}

		/// <summary>Saves the settings.</summary>
		public void AcceptChanges()
		{
			var saved = SpiceworksSettings.Current;
			// Writes each field through to SpiceworksSettings.Current, after which IsChanged is
			// false.
			saved.HostName = HostName;
			saved.Port = Port;
			saved.UserName = UserName;
			saved.Interval = Interval;
		}

		/// <summary>Reads the saved settings again.</summary>
		public void RejectChanges()
		{
			var saved = SpiceworksSettings.Current;
			// Goes through the setters, so the page is notified of each field.
			HostName = saved.HostName;
			Port = saved.Port;
			UserName = saved.UserName;
			Interval = saved.Interval;
		}

		/// <summary>Reads the computers of the group again from the server into the cache.</summary>
		public void SyncGroup([NotNull] SpiceworksGroupId id)
		{
			// A new cache object is made for each call.
			new SpiceworksCache().SyncGroup(id);
		}

		/// <summary>Reads the settings of the database at each reload.</summary>
		[ViewModelEventInitializer]
		static void InitializeEventListeners()
		{
			// Each load reads the saved settings again, dropping edits not yet accepted.
			AppViewModel.Current.Loading.Subscribe(() => Current.RejectChanges());
		}
	}
}
