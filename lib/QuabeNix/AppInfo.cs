using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace QuabeNix
{
	/// <summary>What an assembly of the program says about itself: product, version, build.</summary>
	public sealed class AppInfo
	{
		[NotNull]
		readonly Assembly _assembly;

		AppInfo([NotNull] Assembly assembly)
		{
			_assembly = assembly;
		}

		/// <summary>The program's entry assembly (the one started).</summary>
		[NotNull]
		public static AppInfo Entry => new AppInfo(Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly());

		/// <summary>The assembly of the code that asks.</summary>
		[NotNull]
		public static AppInfo Executing
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return new AppInfo(Assembly.GetCallingAssembly()); }
		}

		/// <summary>The product name (AssemblyProduct), else the assembly's name.</summary>
		[NotNull]
		public string ProductName => _assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? ProductCode;

		/// <summary>The code that identifies the product in files it writes: the assembly's name.</summary>
		[NotNull]
		public string ProductCode => _assembly.GetName().Name;

		/// <summary>The company (AssemblyCompany), else the product name.</summary>
		[NotNull]
		public string CompanyName => _assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? ProductName;

		/// <summary>The assembly version.</summary>
		[NotNull]
		public Version Version => _assembly.GetName().Version ?? new Version(0, 0);

		/// <summary>The version for display: the informational version without its build metadata, else the version.</summary>
		[NotNull]
		public string VersionText
		{
			get
			{
				var text = _assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
				return text.IsEmpty() ? Version.ToString(3) : text.Split('+')[0];
			}
		}

		/// <summary>Whether this is a release build (AssemblyConfiguration "Release").</summary>
		public bool IsRelease => _assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()?.Configuration.EqualsIgnoreCase("Release") == true;

		/// <summary>Whether this is an alpha build (its version text says "alpha").</summary>
		public bool IsAlpha => VersionText.Contains("alpha", StringComparison.OrdinalIgnoreCase);

		/// <summary>The registry key of the product's settings (SOFTWARE\company\product).</summary>
		[NotNull]
		public string AssemblyRegistryPath => string.Join(@"\", "SOFTWARE", CompanyName, ProductName);

		/// <summary>The registry key of the product's settings seen by 32-bit programs on 64-bit Windows.</summary>
		[NotNull]
		public string AssemblyRegistryPathWow6432 => string.Join(@"\", "SOFTWARE", "WOW6432Node", CompanyName, ProductName);
	}
}
