using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using QuabeNix.Data;
using QuabeNix.Preferences;
using QuabeNix.QuaneVik;

namespace QuabeNix.Net
{
	/// <summary>The mail server that notifications are sent through, kept in the database; by default the SMTP server of this machine.</summary>
	public sealed class MailServerSettingsViewModel : NotifyObject, IPreferencesViewModel, IPreferencesItemSelector
	{
		const string ServerSetting = "Mail Server";
		const string PortSetting = "Mail Server Port";
		const string UseSslSetting = "Mail Server Use SSL";
		const string UserNameSetting = "Mail Server User Name";
		const string PasswordSetting = "Mail Server Password";
		const string FromSetting = "Mail From Address";

		/// <summary>
		/// These names are the complete set of settings. RejectChanges reads exactly these, and
		/// both value dictionaries start as copies, so indexing them by these names always
		/// succeeds.
		/// </summary>
		[NotNull]
		static readonly Dictionary<string, string> _defaults = new Dictionary<string, string>
		{
			{ ServerSetting, "localhost" },
			{ PortSetting, "25" },
			{ UseSslSetting, "false" },
			{ UserNameSetting, string.Empty },
			{ PasswordSetting, string.Empty },
			{ FromSetting, "deploy@localhost" }
		};

		[NotNull]
		readonly Dictionary<string, string> _values = new Dictionary<string, string>(_defaults);

		[NotNull]
		readonly Dictionary<string, string> _saved = new Dictionary<string, string>(_defaults);

		[NotNull]
		readonly NotifyEventPublisher<SelectDefinitionsEventArgs> _selectDefinitions = new NotifyEventPublisher<SelectDefinitionsEventArgs>();

		MailServerSettingsViewModel()
		{
		}

		/// <summary>The mail server settings.</summary>
		[NotNull]
		public static MailServerSettingsViewModel Current { get; } = new MailServerSettingsViewModel();

		/// <summary>Published to have the notifications list select definitions.</summary>
		[NotNull]
		public NotifyEventSubscriber<SelectDefinitionsEventArgs> SelectDefinitions => _selectDefinitions.Subscriber;

		/// <summary>The SMTP server's host name.</summary>
		[NotNull]
		public string Server
		{
			get => _values[ServerSetting];
			set => Set(ServerSetting, value);
		}

		/// <summary>The SMTP server's port.</summary>
		public int Port
		{
			// Text that isn't a number reads as 25 here only. Send parses the saved text with
			// int.Parse.
			get => int.TryParse(_values[PortSetting], NumberStyles.Integer, CultureInfo.InvariantCulture, out var port) ? port : 25;
			set => Set(PortSetting, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>Whether the connection to the server is encrypted.</summary>
		public bool UseSsl
		{
			get => _values[UseSslSetting].AsBool();
			// Stored as "True" or "False".
			set => Set(UseSslSetting, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>The user the server is logged on to as; empty for none.</summary>
		[NotNull]
		public string UserName
		{
			get => _values[UserNameSetting];
			set => Set(UserNameSetting, value);
		}

		/// <summary>The user's password.</summary>
		[NotNull]
		public string Password
		{
			get => _values[PasswordSetting];
			set => Set(PasswordSetting, value);
		}

		/// <summary>The address mails are sent from.</summary>
		[NotNull]
		public string From
		{
			get => _values[FromSetting];
			set => Set(FromSetting, value);
		}

		/// <summary>Whether a setting differs from the saved one.</summary>
		public bool IsChanged => _values.Any(item => _saved[item.Key] != item.Value);

		/// <summary>Saves the settings.</summary>
		public void AcceptChanges()
		{
			// Each setting is written on its own, outside any transaction.
			foreach (var item in _values)
			{
				DatabaseManager.WriteSetting(item.Key, item.Value);
				_saved[item.Key] = item.Value;
			}
		}

		/// <summary>Reads the saved settings again.</summary>
		public void RejectChanges()
		{
			foreach (var name in _defaults.Keys)
			{
				// Edits not yet saved are discarded: the edited and saved values both take the
				// stored ones.
				_values[name] = _saved[name] = DatabaseManager.ReadSetting(name, _defaults[name]).AsString();
			}
			NotifyAllPropertiesChanged();
		}

		/// <summary>Has the notifications list select the definition.</summary>
		public void SelectItem(object item)
		{
			_selectDefinitions.Publish(this, new SelectDefinitionsEventArgs(new[] { item }));
		}

		/// <summary>Sends the mail, from the saved sender address, through the saved server.</summary>
		public void Send([NotNull] MailMessage message)
		{
			// Uses the saved values, so edits still open in the preferences don't affect sending.
			message.From = new MailAddress(_saved[FromSetting]);
			using (var client = new SmtpClient(_saved[ServerSetting], int.Parse(_saved[PortSetting], CultureInfo.InvariantCulture)))
			{
				client.EnableSsl = _saved[UseSslSetting].AsBool();
				// With no user name the password is ignored.
				if (_saved[UserNameSetting].IsNotEmpty())
				{
					client.Credentials = new NetworkCredential(_saved[UserNameSetting], _saved[PasswordSetting]);
				}
				client.Send(message);
			}
		}

		/// <summary>
		/// CallerMemberName passes the calling property's name, so the right change is raised.
		/// </summary>
		void Set([NotNull] string name, [NotNull] string value, [CallerMemberName] string propertyName = null)
		{
			_values[name] = value;
			NotifyPropertyChanged(propertyName);
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			// Reread whenever the program loads, which also discards unsaved edits.
			AppViewModel.Current.Loading.Subscribe(Current.RejectChanges);
		}
	}
}
