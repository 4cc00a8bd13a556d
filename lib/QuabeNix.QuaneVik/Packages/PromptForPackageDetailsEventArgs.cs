using System;
using System.Collections.Generic;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>What a prompt for several packages (of this console and of the library) starts from and what the user chose.</summary>
	public sealed class PromptForPackageDetailsEventArgs : EventArgs
	{
		/// <summary>Starts from the packages chosen so far.</summary>
		public PromptForPackageDetailsEventArgs([NotNull] IList<PackageId> initialSelectionLocal, [NotNull] IList<LibraryPackageId> initialSelectionLibrary)
		{
			InitialSelectionLocal = initialSelectionLocal;
			InitialSelectionLibrary = initialSelectionLibrary;
		}

		/// <summary>The console's packages chosen so far.</summary>
		[NotNull]
		public IList<PackageId> InitialSelectionLocal { get; }

		/// <summary>The library's packages chosen so far.</summary>
		[NotNull]
		public IList<LibraryPackageId> InitialSelectionLibrary { get; }

		/// <summary>Whether the library's packages can be chosen too.</summary>
		public IncludeLibraryPackagesPolicy IncludeLibraryPackages { get; set; }

		/// <summary>The packages chosen; left as is when the user cancels.</summary>
		[NotNull]
		public List<PackageDetailsViewModel> Selection { get; } = new List<PackageDetailsViewModel>();

		/// <summary>The console's packages chosen so far that the user took out.</summary>
		[NotNull]
		public List<PackageId> DetachedLocal { get; } = new List<PackageId>();

		/// <summary>The library's packages chosen so far that the user took out.</summary>
		[NotNull]
		public List<LibraryPackageId> DetachedLibrary { get; } = new List<LibraryPackageId>();
	}
}
