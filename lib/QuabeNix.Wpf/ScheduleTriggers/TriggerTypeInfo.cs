using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>A kind of schedule trigger offered by the triggers editor: its model, view model and editor; each is a class marked [TriggerTypeInfo].</summary>
	public abstract class TriggerTypeInfo
	{
		[NotNull]
		static readonly Lazy<List<TriggerTypeInfo>> _all = new Lazy<List<TriggerTypeInfo>>(() =>
			Plugin<TriggerTypeInfoAttribute, TriggerTypeInfo>.GetAll().Select(item => item.Instance).OrderBy(item => item.SortOrder).ToList());

		/// <summary>Every kind of trigger of the loaded assemblies (found on first use), in their sort order.</summary>
		[NotNull]
		public static IEnumerable<TriggerTypeInfo> All => _all.Value;

		/// <summary>Whether a trigger of this kind can't be used together with triggers of other kinds.</summary>
		public virtual bool Exclusive => false;

		/// <summary>The icon of the command adding a trigger of this kind.</summary>
		[NotNull]
		public abstract ImageSource AddIcon { get; }

		/// <summary>The icon of a trigger of this kind.</summary>
		[NotNull]
		public abstract ImageSource Icon { get; }

		/// <summary>The view model class, made with the model.</summary>
		[NotNull]
		public abstract Type ViewModelType { get; }

		/// <summary>The model class (a <see cref="ScheduleTrigger"/>).</summary>
		[NotNull]
		public abstract Type ModelType { get; }

		/// <summary>The editor class, a control shown with the view model as its data context.</summary>
		[NotNull]
		public abstract Type EditorType { get; }

		/// <summary>Where the kind comes among the others.</summary>
		public abstract int SortOrder { get; }

		/// <summary>The kind's name.</summary>
		[NotNull]
		public abstract string Caption { get; }

		/// <summary>Returns the kind of the trigger.</summary>
		[NotNull]
		public static TriggerTypeInfo Get([NotNull] ScheduleTriggerViewModel trigger)
		{
			return All.First(item => item.ModelType == trigger.Model.GetType());
		}

		/// <summary>Creates a trigger of this kind with its default settings.</summary>
		[NotNull]
		public ScheduleTriggerViewModel CreateTrigger()
		{
			return (ScheduleTriggerViewModel)Activator.CreateInstance(ViewModelType, Activator.CreateInstance(ModelType));
		}
	}
}
