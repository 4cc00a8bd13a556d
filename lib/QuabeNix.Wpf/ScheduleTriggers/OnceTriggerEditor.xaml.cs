using System.Windows.Controls;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>Edits a trigger that starts the schedule once (its data context is its view model).</summary>
	public partial class OnceTriggerEditor : UserControl
	{
		/// <summary>Creates the editor.</summary>
		public OnceTriggerEditor()
		{
			InitializeComponent();
		}
	}
}
