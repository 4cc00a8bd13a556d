using System;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>What a prompt for one package starts from and what the user chose.</summary>
	public sealed class PromptForSinglePackageEventArgs : EventArgs
	{
		/// <summary>The package selected at first, then the one chosen; null when none is.</summary>
		[CanBeNull]
		public PackageViewModel Selection { get; set; }
	}
}
