/*
 * Declares the heartbeat schedule trigger. The editor control has no logic of its own, and a
 * TriggerTypeInfo subclass ties together the trigger's model, view model and editor types with its
 * icons, caption and sort order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using QuabeNix.Resources;
using QuabeNix.ScheduleTriggers;

namespace QuabeNix.QuaneVik.Schedules
{
	/// <summary>
	/// Interaction logic for HeartbeatTriggerEditor.xaml
	/// </summary>
	public partial class HeartbeatTriggerEditor : UserControl
	{
		public HeartbeatTriggerEditor()
		{
			InitializeComponent();
		}
	}

	[TriggerTypeInfo]
	public class HeartbeatTriggerTypeInfo : TriggerTypeInfo
	{
		/// <summary>
		/// Marks this trigger type as exclusive; the code that reads TriggerTypeInfo decides what
		/// that restricts.
		/// </summary>
		public override bool Exclusive { get { return true; } }

		public override ImageSource AddIcon
		{
			get { return StandardIcons.HeartbeatAdd32; }
		}

		public override ImageSource Icon
		{
			get { return StandardIcons.Heartbeat32; }
		}

		public override Type ViewModelType
		{
			get { return typeof(HeartbeatTriggerViewModel); }
		}

		public override Type ModelType
		{
			get { return typeof(HeartbeatTrigger); }
		}

		public override Type EditorType
		{
			get { return typeof(HeartbeatTriggerEditor); }
		}

		public override Int32 SortOrder { get { return 6; } }

		public override String Caption
		{
			get { return "Heartbeat"; }
		}
	}
}
