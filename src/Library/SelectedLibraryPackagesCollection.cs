/*
 * Gives the grid selection of library package view models its own non-generic type with no added
 * members.
 */
using QuabeNix.DevEx;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik.Library
{
	public class SelectedLibraryPackagesCollection : TableGridSelectedObjects<LibraryPackageViewModel> { }
}
