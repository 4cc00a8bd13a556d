/*
 * A vendors page that opens a vendor from its grid. The Open command is enabled only when exactly
 * one row is selected, and executing it navigates to that vendor node while the wait pointer is
 * shown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Commands;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik.Library
{
	[UsedImplicitly]
	[PageControl(typeof (LibraryPackageVendorsViewModel))]
	public partial class VendorsPage
	{
		public VendorsPage()
		{
			InitializeComponent();
		}

		void CommandBinding_OnExecuted(Object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				// Only the first selected item is used; an item that is not a vendor node is
				// ignored without any message.
				if (List.Grid.SelectedItems.OfType<Object>()
				         .FirstOrDefault() is LibraryPackageVendorViewModelNode node)
				{
					NavigationCommands.GoToPage.Execute(node, this);
				}
			}
			catch (Exception exception)
			{
				Prompt.Warning(exception);
			}
		}

		private void Open_OnCanExecute(Object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			// The command starts disabled, so the early return before loading and any failure
			// while reading the selection both leave it off.
			e.CanExecute = false;
			if (!IsLoaded) return;
			try
			{
				e.CanExecute = List.Grid.SelectedItems.Count == 1;
			}
			catch (Exception exception)
			{
				Log.Current.Debug(exception);
				e.CanExecute = false;
			}
		}
	}
}
