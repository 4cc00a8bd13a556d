using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>
	/// Edits the triggers of a schedule (its data context, whose ScheduleTriggers list the editor shows): adds a trigger of each kind
	/// (a kind that is exclusive replaces the others), removes the selected one, and shows the editor of the selected one.
	/// </summary>
	public partial class ScheduleTriggersEditor : UserControl
	{
		/// <summary>Creates the editor.</summary>
		public ScheduleTriggersEditor()
		{
			InitializeComponent();
			AddButtons.ItemsSource = TriggerTypeInfo.All;
		}

		[CanBeNull]
		IList<ScheduleTriggerViewModel> Triggers => List.ItemsSource as IList<ScheduleTriggerViewModel>;

		void AddButton_Click(object sender, RoutedEventArgs e)
		{
			var triggers = Triggers;
			var kind = (TriggerTypeInfo)((FrameworkElement)sender).DataContext;
			if (triggers == null)
			{
				return;
			}
			if (kind.Exclusive || triggers.Any(item => TriggerTypeInfo.Get(item).Exclusive))
			{
				triggers.Clear();
			}
			var trigger = kind.CreateTrigger();
			triggers.Add(trigger);
			List.SelectItem(trigger);
		}

		void RemoveButton_Click(object sender, RoutedEventArgs e)
		{
			if (List.SelectedItem is ScheduleTriggerViewModel trigger)
			{
				Triggers?.Remove(trigger);
			}
		}

		void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var trigger = List.SelectedItem as ScheduleTriggerViewModel;
			if (trigger == null)
			{
				EditorHost.Content = null;
				return;
			}
			var editor = (FrameworkElement)Activator.CreateInstance(TriggerTypeInfo.Get(trigger).EditorType);
			editor.DataContext = trigger;
			EditorHost.Content = editor;
		}
	}
}
