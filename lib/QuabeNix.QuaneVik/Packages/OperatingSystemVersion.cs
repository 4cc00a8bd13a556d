using System;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Versions of Windows, combined in a step's condition to name the versions the step runs on.</summary>
	[Flags]
	public enum OperatingSystemVersion
	{
		/// <summary>Windows 7 (6.1).</summary>
		Windows7 = 1,

		/// <summary>Windows 8 (6.2).</summary>
		Windows8 = 2,

		/// <summary>Windows 8.1 (6.3).</summary>
		Windows81 = 4,

		/// <summary>Windows 10 (10.0, builds before 22000).</summary>
		Windows10 = 8,

		/// <summary>Windows 11 (10.0, build 22000 and later).</summary>
		Windows11 = 16,

		/// <summary>Windows Server 2008 R2 (6.1).</summary>
		Server2008R2 = 32,

		/// <summary>Windows Server 2012 (6.2).</summary>
		Server2012 = 64,

		/// <summary>Windows Server 2012 R2 (6.3).</summary>
		Server2012R2 = 128,

		/// <summary>Windows Server 2016 (10.0, builds before 17763).</summary>
		Server2016 = 256,

		/// <summary>Windows Server 2019 (10.0, builds 17763 to 20347).</summary>
		Server2019 = 512,

		/// <summary>Windows Server 2022 (10.0, build 20348 and later).</summary>
		Server2022 = 1024,
	}
}
