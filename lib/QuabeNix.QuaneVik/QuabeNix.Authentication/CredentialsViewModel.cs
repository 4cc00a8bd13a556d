using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using QuabeNix.Containers;
using QuabeNix.QuaneVik;

namespace QuabeNix.Authentication
{
	/// <summary>The view model of credentials. The saved ones are kept by id; new or edited ones are saved by <see cref="AcceptChanges"/>.</summary>
	public sealed class CredentialsViewModel : NotifyObject
	{
		/// <summary>
		/// Holds the same view models as _allCredentials. Load and its removals keep the two in
		/// step.
		/// </summary>
		[NotNull]
		static readonly Dictionary<CredentialsId, CredentialsViewModel> _credentials = new Dictionary<CredentialsId, CredentialsViewModel>();

		[NotNull]
		static readonly ViewModelList<CredentialsViewModel> _allCredentials = new ViewModelList<CredentialsViewModel>();

		[NotNull]
		Credentials _model;

		/// <summary>Creates new credentials, saved by <see cref="AcceptChanges"/>.</summary>
		public CredentialsViewModel()
			: this(new Credentials(string.Empty, string.Empty))
		{
		}

		/// <summary>Shows the credentials.</summary>
		public CredentialsViewModel([NotNull] Credentials model)
		{
			_model = model;
		}

		/// <summary>The saved credentials, ordered by user name.</summary>
		[NotNull]
		public static WatchListView<CredentialsViewModel> AllCredentials => _allCredentials.View;

		/// <summary>The default credentials.</summary>
		[NotNull]
		public static DefaultCredentialsViewModel Default { get; } = new DefaultCredentialsViewModel();

		/// <summary>The credentials' id; null until saved.</summary>
		[CanBeNull]
		public CredentialsId CredentialsId => _model.Id;

		/// <summary>The user's name.</summary>
		[NotNull]
		public string UserName
		{
			get => _model.UserName;
			set
			{
				_model.UserName = value;
				NotifyPropertyChanged(nameof(UserName));
			}
		}

		/// <summary>The user's password.</summary>
		[NotNull]
		public string Password
		{
			get => _model.Password;
			set
			{
				_model.Password = value;
				NotifyPropertyChanged(nameof(Password));
			}
		}

		/// <summary>Returns the saved credentials of the id, or null.</summary>
		[CanBeNull]
		public static CredentialsViewModel Get([CanBeNull] CredentialsId id)
		{
			return id == null ? null : _credentials.GetValue(id);
		}

		/// <summary>Returns the saved credentials of the user, or null.</summary>
		[CanBeNull]
		public static CredentialsViewModel Get([CanBeNull] string userName)
		{
			// Compared ignoring case; the first match wins.
			return _allCredentials.FirstOrDefault(item => item.UserName.EqualsIgnoreCase(userName));
		}

		/// <summary>Logs the user on to Windows with the password (a network logon); throws when Windows refuses.</summary>
		public void TestCredentials()
		{
			// "DOMAIN\User" gives domain and user. A name without a backslash uses ".", the local
			// machine.
			var parts = UserName.Split('\\');
			// Logon type 3 is a network logon, and provider 0 the default.
			if (!LogonUser(parts.Last(), parts.Length > 1 ? parts[0] : ".", Password, 3, 0, out var token))
			{
				// SetLastError = true keeps the error of LogonUser for this call.
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}
			// Only success matters, so the token is closed at once.
			CloseHandle(token);
		}

		/// <summary>Reads the saved credentials from the database: changed ones are updated, new ones added, deleted ones removed.</summary>
		public static void Load()
		{
			var models = Credentials.LoadAll();
			var ids = new HashSet<CredentialsId>(models.Select(item => item.Id));
			// ToList is needed because the list is changed while the removed items are walked.
			_allCredentials.Where(item => !ids.Contains(item.CredentialsId)).ToList().ForEach(item =>
			{
				_credentials.Remove(Assert.NotNull(item.CredentialsId));
				_allCredentials.Remove(item);
			});
			foreach (var model in models)
			{
				var credentials = Get(model.Id);
				if (credentials == null)
				{
					credentials = new CredentialsViewModel(model);
					_credentials[Assert.NotNull(model.Id)] = credentials;
					_allCredentials.Add(credentials);
				}
				else
				{
					// The view model is kept, so bindings to it stay valid, and it takes the newly
					// read model.
					credentials._model = model;
					credentials.NotifyAllPropertiesChanged();
				}
			}
			// Saving or deleting any row may change which one is default.
			Default.NotifyChanged();
		}

		/// <summary>Saves the credentials and reads the saved ones again (this one added when new).</summary>
		public void AcceptChanges()
		{
			// A new instance is not put in the lists itself. Load makes a separate view model for
			// the new row.
			_model.Save();
			Load();
		}

		/// <summary>The user's name.</summary>
		public override string ToString()
		{
			return UserName;
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Load);
		}

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

		[DllImport("kernel32.dll")]
		static extern bool CloseHandle(IntPtr handle);
	}
}
