using QuabeNix.Controls;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>The selected triggers of a list box of a schedule's triggers.</summary>
	public class ScheduleTriggerViewModelCollection : AAListBoxSelectedObjects<ScheduleTriggerViewModel>
	{
	}
}
