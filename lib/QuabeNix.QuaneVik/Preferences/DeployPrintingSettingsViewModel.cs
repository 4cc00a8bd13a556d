namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The printing page's settings: the page margins, and the header and footer printed on reports.</summary>
	public sealed class DeployPrintingSettingsViewModel : PrintingSettingsViewModel
	{
		DeployPrintingSettingsViewModel()
		{
		}

		/// <summary>The printing settings.</summary>
		[NotNull]
		public new static DeployPrintingSettingsViewModel Current { get; } = new DeployPrintingSettingsViewModel();

		/// <summary>The text printed at the top of reports.</summary>
		[NotNull]
		public string Header
		{
			get => GetSetting("Print Header", string.Empty).AsString();
			set => SetSetting("Print Header", value);
		}

		/// <summary>The text printed at the bottom of reports.</summary>
		[NotNull]
		public string Footer
		{
			get => GetSetting("Print Footer", string.Empty).AsString();
			set => SetSetting("Print Footer", value);
		}
	}
}
