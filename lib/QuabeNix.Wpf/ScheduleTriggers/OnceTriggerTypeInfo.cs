using System;
using System.Windows.Media;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>The kind of trigger that starts a schedule once.</summary>
	[TriggerTypeInfo]
	public sealed class OnceTriggerTypeInfo : TriggerTypeInfo
	{
		/// <inheritdoc />
		public override ImageSource AddIcon => ApplicationIcons.ScheduleAdd;

		/// <inheritdoc />
		public override ImageSource Icon => ApplicationIcons.Schedule;

		/// <inheritdoc />
		public override Type ViewModelType => typeof(OnceTriggerViewModel);

		/// <inheritdoc />
		public override Type ModelType => typeof(OnceTrigger);

		/// <inheritdoc />
		public override Type EditorType => typeof(OnceTriggerEditor);

		/// <inheritdoc />
		public override int SortOrder => 1;

		/// <inheritdoc />
		public override string Caption => "Once";
	}
}
