using QuabeNix.Data;

namespace QuabeNix.MainTree
{
	/// <summary>An item that can't be changed where it is (e.g. of a shared database or the package library) but can be imported into the local database.</summary>
	public interface IImportSource
	{
		/// <summary>Whether the item can be imported now.</summary>
		bool CanImportFrom { get; }

		/// <summary>What is exported and imported for the item.</summary>
		[NotNull]
		IExportable ExportModel { get; }
	}
}
