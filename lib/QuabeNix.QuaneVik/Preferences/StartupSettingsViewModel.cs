namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The startup settings; kept in the registry (the product's Settings key), as the program reads them before its database is open.</summary>
	public sealed class StartupSettingsViewModel : SettingsViewModel
	{
		StartupSettingsViewModel()
		{
		}

		/// <summary>The startup settings.</summary>
		[NotNull]
		public static StartupSettingsViewModel Current { get; } = new StartupSettingsViewModel();

		/// <summary>Whether the program starts without its splash screen.</summary>
		public bool DisableSplashScreen
		{
			get => GetSetting("Disable Splash Screen", false);
			set => SetSetting("Disable Splash Screen", value);
		}

		/// <inheritdoc />
		protected override string ReadSetting(string name, string defaultValue)
		{
			using (var settings = OpenSettings())
			{
				return settings.ReadString(name, defaultValue);
			}
		}

		/// <inheritdoc />
		protected override void WriteSetting(string name, string value)
		{
			using (var settings = OpenSettings())
			{
				settings.WriteString(name, value);
			}
		}

		[NotNull]
		static RegistrySettings OpenSettings()
		{
			return new RegistrySettings(true, AppInfo.Entry.AssemblyRegistryPath + @"\Settings");
		}
	}
}
