using System.Windows.Controls;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>Edits a trigger that starts the schedule at a time and again after each interval (its data context is its view model).</summary>
	public partial class IntervalTriggerEditor : UserControl
	{
		/// <summary>Creates the editor.</summary>
		public IntervalTriggerEditor()
		{
			InitializeComponent();
		}
	}
}
