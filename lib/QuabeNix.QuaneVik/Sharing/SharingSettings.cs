using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The sharing settings kept in the database: whether the packages other consoles share are shown, and the database files they are read from.</summary>
	public sealed class SharingSettings
	{
		const string IsImportEnabledSetting = "Sharing Import Enabled";
		const string ImportFileNamesSetting = "Sharing Import Files";

		SharingSettings()
		{
		}

		/// <summary>The sharing settings.</summary>
		[NotNull]
		public static SharingSettings Current { get; } = new SharingSettings();

		/// <summary>Whether the packages and deployments other consoles share are shown.</summary>
		public bool IsImportEnabled
		{
			get => DatabaseManager.ReadSetting(IsImportEnabledSetting, null).AsBool();
			set => DatabaseManager.WriteSetting(IsImportEnabledSetting, value.ToString());
		}

		/// <summary>The database files of the other consoles whose shared items are shown.</summary>
		[NotNull]
		public IList<string> ImportFileNames
		{
			get => DatabaseManager.ReadSetting(ImportFileNamesSetting, string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim()).Where(item => item.IsNotEmpty()).ToList();
			set => DatabaseManager.WriteSetting(ImportFileNamesSetting, string.Join(Environment.NewLine, value));
		}

		/// <summary>Whether shared items are shown now: import is enabled and names at least one database file.</summary>
		public bool ActualIsImportEnabled => IsImportEnabled && ImportFileNames.Any();

		/// <summary>Whether the next reload reads every shared database again, even those whose file has not changed since it was read.</summary>
		public bool RequestFullRefresh { get; set; }
	}
}
