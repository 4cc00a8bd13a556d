using System;
using System.Globalization;
using QuabeNix.Data;
using Spiceworks;

namespace QuabeNix.Spiceworks
{
	/// <summary>How the console reaches the Spiceworks server, kept in the database settings.</summary>
	public sealed class SpiceworksSettings
	{
		const string HostNameSetting = "Spiceworks Host Name";
		const string PortSetting = "Spiceworks Port";
		const string UserNameSetting = "Spiceworks User Name";
		const string IntervalSetting = "Spiceworks Sync Interval";
		const string ManualOverrideSetting = "Spiceworks Manual Override";

		SpiceworksSettings()
		{
		}

		/// <summary>The Spiceworks settings.</summary>
		[NotNull]
		public static SpiceworksSettings Current { get; } = new SpiceworksSettings();

		/// <summary>The server's host name; empty when none is set.</summary>
		[NotNull]
		public string HostName
		{
			get => DatabaseManager.ReadSetting(HostNameSetting, string.Empty).AsString();
			set => DatabaseManager.WriteSetting(HostNameSetting, value);
		}

		/// <summary>The server's port (443 unless set).</summary>
		public int Port
		{
			get => int.Parse(DatabaseManager.ReadSetting(PortSetting, "443"), CultureInfo.InvariantCulture);
			set => DatabaseManager.WriteSetting(PortSetting, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>The user the console signs in to the server as; empty when none is set.</summary>
		[NotNull]
		public string UserName
		{
			get => DatabaseManager.ReadSetting(UserNameSetting, string.Empty).AsString();
			set => DatabaseManager.WriteSetting(UserNameSetting, value);
		}

		/// <summary>How old the cache of groups and computers may get before it is read again from the server (an hour unless set).</summary>
		public TimeSpan Interval
		{
			get => TimeSpan.Parse(DatabaseManager.ReadSetting(IntervalSetting, "01:00:00"), CultureInfo.InvariantCulture);
			set => DatabaseManager.WriteSetting(IntervalSetting, value.ToString("c", CultureInfo.InvariantCulture));
		}

		/// <summary>Whether groups and their computers are read straight from the server rather than from the cache (the "Spiceworks Manual Override" setting).</summary>
		public bool ManualOverride => DatabaseManager.ReadSetting(ManualOverrideSetting, string.Empty).AsBool();

		/// <summary>Whether the server and user are set.</summary>
		public bool IsConfigured => HostName.IsNotEmpty() && UserName.IsNotEmpty();

		/// <summary>The server the settings name.</summary>
		[NotNull]
		public SpiceworksServer Server => new SpiceworksServer(HostName, Port);
	}
}
