using QuabeNix.QuaneVik;

namespace QuabeNix.MainTree
{
	/// <summary>A view model of the main tree into which items can be imported.</summary>
	public interface IImportTarget
	{
		/// <summary>Whether items can be imported into it now.</summary>
		bool CanImportTo { get; }

		/// <summary>The folder that imported items go to; null for the root.</summary>
		[CanBeNull]
		Folder TargetModel { get; }
	}
}
