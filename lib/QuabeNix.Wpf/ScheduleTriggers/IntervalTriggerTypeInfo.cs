using System;
using System.Windows.Media;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>The kind of trigger that starts a schedule at a time and again after each interval.</summary>
	[TriggerTypeInfo]
	public sealed class IntervalTriggerTypeInfo : TriggerTypeInfo
	{
		/// <inheritdoc />
		public override ImageSource AddIcon => ApplicationIcons.ScheduleAdd;

		/// <inheritdoc />
		public override ImageSource Icon => ApplicationIcons.Schedule;

		/// <inheritdoc />
		public override Type ViewModelType => typeof(IntervalTriggerViewModel);

		/// <inheritdoc />
		public override Type ModelType => typeof(IntervalTrigger);

		/// <inheritdoc />
		public override Type EditorType => typeof(IntervalTriggerEditor);

		/// <inheritdoc />
		public override int SortOrder => 2;

		/// <inheritdoc />
		public override string Caption => "Interval";
	}
}
