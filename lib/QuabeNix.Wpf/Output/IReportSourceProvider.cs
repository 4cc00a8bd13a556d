using System.Collections.Generic;

namespace QuabeNix.Output
{
	/// <summary>A part of a window that gives what it can print, and the parts within it that do too.</summary>
	public interface IReportSourceProvider : IPrintSourceProviderBase
	{
		/// <summary>The parts within it that give what they can print (those shown now).</summary>
		[NotNull]
		IEnumerable<IReportSourceProvider> ChildProviders { get; }
	}
}
