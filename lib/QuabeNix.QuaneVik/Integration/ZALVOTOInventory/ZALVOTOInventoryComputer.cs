namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
	/// <summary>A computer that ZALVOTO Inventory scans.</summary>
	public sealed class ZALVOTOInventoryComputer
	{
		/// <summary>Holds the computer's name, host name and scan user.</summary>
		public ZALVOTOInventoryComputer([NotNull] string name, [NotNull] string hostName, [NotNull] string scanUser)
		{
			Name = name;
			HostName = hostName;
			ScanUser = scanUser;
		}

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>The computer's DNS host name, by which it is deployed to.</summary>
		[NotNull]
		public string HostName { get; }

		/// <summary>The user ZALVOTO Inventory scans the computer as.</summary>
		[NotNull]
		public string ScanUser { get; }
	}
}
