/*
 * Typed grid selected-objects collection for PackageViewModel rows, adding no members.
 */
namespace QuabeNix.QuaneVik.Packages
{
	public class SelectedPackagesCollection : DevEx.TableGridSelectedObjects<PackageViewModel>
	{
	}
}
