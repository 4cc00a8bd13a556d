using System.Collections.Generic;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>What a package does: its steps, in the order they run.</summary>
	public sealed class PackageDefinition
	{
		/// <summary>The steps, in the order they run.</summary>
		[NotNull]
		public List<PackageStep> Steps { get; } = new List<PackageStep>();
	}
}
