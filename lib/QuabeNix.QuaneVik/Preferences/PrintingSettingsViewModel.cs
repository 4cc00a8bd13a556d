namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The page margins of what the program prints, in hundredths of an inch (the output manager binds to them).</summary>
	public abstract class PrintingSettingsViewModel : SettingsViewModel
	{
		/// <summary>The printing settings (those of the printing page).</summary>
		[NotNull]
		public static PrintingSettingsViewModel Current => DeployPrintingSettingsViewModel.Current;

		/// <summary>The top margin.</summary>
		public double MarginTop
		{
			get => GetSetting("Print Margin Top", 50.0);
			set => SetSetting("Print Margin Top", value);
		}

		/// <summary>The bottom margin.</summary>
		public double MarginBottom
		{
			get => GetSetting("Print Margin Bottom", 50.0);
			set => SetSetting("Print Margin Bottom", value);
		}

		/// <summary>The left margin.</summary>
		public double MarginLeft
		{
			get => GetSetting("Print Margin Left", 50.0);
			set => SetSetting("Print Margin Left", value);
		}

		/// <summary>The right margin.</summary>
		public double MarginRight
		{
			get => GetSetting("Print Margin Right", 50.0);
			set => SetSetting("Print Margin Right", value);
		}
	}
}
