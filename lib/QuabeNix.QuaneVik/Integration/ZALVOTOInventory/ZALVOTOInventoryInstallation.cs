using System;
using System.IO;
using System.Xml.Linq;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
	/// <summary>
	/// ZALVOTO Inventory where it is installed on this computer: its database is the file of the "ZALVOTO Inventory Database" setting
	/// (by default the stand-in ZALVOTOInventory\Database.xml beside the program), its icons in the Icons folder beside it.
	/// </summary>
	public sealed class ZALVOTOInventoryInstallation
	{
		const string DatabaseSetting = "ZALVOTO Inventory Database";

		/// <summary>
		/// Private, so Current is the only instance.
		/// </summary>
		ZALVOTOInventoryInstallation()
		{
		}

		/// <summary>The installation on this computer.</summary>
		[NotNull]
		public static ZALVOTOInventoryInstallation Current { get; } = new ZALVOTOInventoryInstallation();

		/// <summary>Whether ZALVOTO Inventory is installed: its database is there.</summary>
		public bool IsInstalled => File.Exists(DatabaseFileName);

		/// <summary>The folder of ZALVOTO Inventory's icons.</summary>
		[NotNull]
		public string IconFolder => Path.Combine(Path.GetDirectoryName(DatabaseFileName).AsString(), "Icons");

		/// <summary>
		/// Read from the settings on every use, so a changed setting applies without a restart.
		/// </summary>
		[NotNull]
		string DatabaseFileName => DatabaseManager.ReadSetting(DatabaseSetting, null).IfEmpty(Path.Combine(AppContext.BaseDirectory, "ZALVOTOInventory", "Database.xml"));

		/// <summary>Reads ZALVOTO Inventory's database; throws when it isn't installed.</summary>
		[NotNull]
		internal XElement OpenDatabase()
		{
			if (!IsInstalled)
			{
				throw new InvalidOperationException("ZALVOTO Inventory is not installed.");
			}
			// The file can still vanish between the check and the load; XDocument.Load then
			// throws.
			return Assert.NotNull(XDocument.Load(DatabaseFileName).Root);
		}
	}
}
