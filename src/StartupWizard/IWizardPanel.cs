/*
 * A startup wizard panel exposes only a read-only IsSaved flag.
 */
namespace QuabeNix.QuaneVik.StartupWizard
{
	interface IWizardPanel
	{
		bool IsSaved { get; }
	}
}
