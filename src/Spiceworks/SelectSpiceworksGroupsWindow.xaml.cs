/*
 * Modal dialog for choosing Spiceworks groups. The window size is restored from settings, Save is
 * enabled only after loading and once a group is selected, and a double-click on the list triggers
 * Save. SelectGroups shows the window over the active window and returns the chosen groups, or
 * null if cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.Spiceworks;

namespace QuabeNix.QuaneVik.Spiceworks;
/// <summary>
/// Interaction logic for SelectSpiceworksGroupsWindow.xaml
/// </summary>
[PublicAPI]
public sealed partial class SelectSpiceworksGroupsWindow
{
	#region Constructors

	public SelectSpiceworksGroupsWindow()
	{
		InitializeComponent();

		// The settings object is disposed right after reading the size.
		using (var settings = this.Settings())
		{
			settings.ReadWindowSize(this);
		}
	}

	#endregion

	#region Event Handling

	private void List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		// Double-click saves only if Save is currently allowed, so an empty selection does
		// nothing.
		if (ApplicationCommands.Save.CanExecute(null, this))
			ApplicationCommands.Save.Execute(null, this);
	}

	private void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = false;
		// Before loading, List isn't ready, so Save stays disabled.
		if (!this.IsLoaded) return;

		try
		{
			e.CanExecute = this.IsLoaded && List.SelectedGroups.IsNotEmpty();
		}
		catch (Exception x)
		{
			Log.Current.Warning(x);
			e.CanExecute = false;
		}
	}

	private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		try
		{
			this.Close(true);
		}
		catch (Exception x)
		{
			Prompt.Warning(x);
		}
	}

	#endregion

	public static IEnumerable<SpiceworksGroupViewModel>? SelectGroups()
	{
		Prompt.ShowWaitPointer();
		var window = new SelectSpiceworksGroupsWindow();
		// ToList copies the selection so the result doesn't depend on the closed window's list.
		return window.ShowDialog(Types.GetActiveWindow(System.Windows.Application.Current)) ? window.List.SelectedGroups.ToList() : null;
	}
}
