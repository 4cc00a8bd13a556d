using System.Collections.Generic;

namespace QuabeNix.Output
{
	/// <summary>Something that gives what it can print.</summary>
	public interface IPrintSourceProviderBase
	{
		/// <summary>Whether it has something to print now.</summary>
		bool CanPrint { get; }

		/// <summary>What it prints, when <see cref="CanPrint"/>.</summary>
		[NotNull]
		IEnumerable<IPrintSource> PrintSources { get; }
	}
}
