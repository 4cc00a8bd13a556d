/*
 * Names three groups a package step can belong to: install, reboot and user.
 */
namespace QuabeNix.QuaneVik.Commands
{
	enum PackageStepGroup
	{
		Install,
		Reboot,
		User
	}
}
