using System;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>The view model of a schedule's trigger; each kind of trigger has its own, made by <see cref="Create"/>.</summary>
	public abstract class ScheduleTriggerViewModel : NotifyObject
	{
		/// <summary>Shows the trigger.</summary>
		protected ScheduleTriggerViewModel([NotNull] ScheduleTrigger model)
		{
			Model = model;
		}

		/// <summary>The trigger.</summary>
		[NotNull]
		public ScheduleTrigger Model { get; }

		/// <summary>The trigger's id.</summary>
		[NotNull]
		public string Id => Model.Id;

		/// <summary>Whether the trigger starts the schedule.</summary>
		public bool IsEnabled
		{
			get => Model.IsEnabled;
			set
			{
				Model.IsEnabled = value;
				NotifyPropertyChanged(nameof(IsEnabled));
			}
		}

		/// <summary>What the trigger does.</summary>
		[NotNull]
		public string DisplayText => Model.DisplayText;

		/// <summary>Creates the view model of the trigger's kind.</summary>
		[NotNull]
		public static ScheduleTriggerViewModel Create([NotNull] ScheduleTrigger model)
		{
			switch (model)
			{
				case HeartbeatTrigger heartbeat:
					return new HeartbeatTriggerViewModel(heartbeat);
				case OnceTrigger once:
					return new OnceTriggerViewModel(once);
				case IntervalTrigger interval:
					return new IntervalTriggerViewModel(interval);
				default:
					throw new ArgumentException("Unknown trigger type " + model.GetType().Name, nameof(model));
			}
		}

		/// <summary>The trigger's text.</summary>
		public override string ToString()
		{
			return DisplayText;
		}

		/// <summary>Tells that a setting and so the text changed.</summary>
		protected void SettingChanged([NotNull] string propertyName)
		{
			NotifyPropertyChanged(propertyName);
			NotifyPropertyChanged(nameof(DisplayText));
		}
	}
}
