using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using QuabeNix.Commands;
using QuabeNix.Containers;
using QuabeNix.Controls;
using Color = System.Windows.Media.Color;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
	/// <summary>
	/// Displays a dialog that lets the user choose computers. These computers will be returned for deployment.
	/// </summary>
	internal sealed partial class BrowseComputersWindow : Window
	{
		#region Fields

		/// <summary>
		/// Read-only properties: the private keys allow setting from inside the class, while the
		/// public properties expose only the DependencyProperty. Each change callback raises the
		/// matching public event.
		/// </summary>
		[NotNull]
		private static readonly DependencyPropertyKey _selectedItemsStatusTextProperty = DependencyProperty.RegisterReadOnly( "SelectedItemsStatusText", typeof (string), typeof (BrowseComputersWindow), new FrameworkPropertyMetadata( null, OnSelectedItemsStatusTextChanged ) );

		[NotNull]
		private static readonly DependencyPropertyKey _unselectedItemsStatusTextProperty = DependencyProperty.RegisterReadOnly( "UnselectedItemsStatusText", typeof (string), typeof (BrowseComputersWindow), new FrameworkPropertyMetadata( null, OnUnselectedItemsStatusTextChanged ) );

		/// <summary>
		/// Holds a singular and a plural form separated by '|'; both take the count as {0}.
		/// </summary>
		private static readonly string computerFormat = "{0} Computer|{0} Computers";

		private static readonly string chosenFormat = "{0} Target|{0} Targets";

		private static readonly string selectedFormat = " ({0} selected)";

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new computer browser window.
		/// </summary>
		public BrowseComputersWindow( )
		{
			AllUnselectedComputers = new List<ComputerViewModel>( );
			SelectedComputers = new ViewModelCollection<ComputerViewModel>( );
			UnselectedComputers = new ViewModelCollection<ComputerViewModel>( );

			InitializeComponent( );
			// Subscribed after InitializeComponent because the unselected handler reads
			// UnselectedList, which InitializeComponent creates.
			SelectedComputers.Changed.Subscribe( OnSelectedComputersChanged );
			UnselectedComputers.Changed.Subscribe( OnUnselectedComputersChanged );

			// Both lists show Name-sorted views, so display order does not depend on insertion
			// order.
			UnselectedList.ItemsSource = UnselectedComputers.ToSortedCollectionViewSource( "Name", ListSortDirection.Ascending ).View;
			SelectedList.ItemsSource = SelectedComputers.ToSortedCollectionViewSource( "Name", ListSortDirection.Ascending ).View;

			// SelectedComputers is still empty here, so nothing in the tree's collection is
			// filtered out.
			CollectionChanged( );

			// Set explicitly so both status texts are shown even when the collections start empty.
			RefreshSelectedStatusText( );
			RefreshUnselectedStatusText( );
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the currently selected computers.
		/// </summary>
		[NotNull]
		internal ViewModelCollection<ComputerViewModel> SelectedComputers
		{
			get;
			private set;
		}

		/// <summary>
		/// A list of computers that are not selected.
		/// </summary>
		[NotNull]
		private List<ComputerViewModel> AllUnselectedComputers
		{
			get;
			set;
		}

		/// <summary>
		/// A collection of computers that are currently unselected and exist in the current tree selection
		/// </summary>
		[NotNull]
		private ViewModelCollection<ComputerViewModel> UnselectedComputers
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the status text of the left-hand list.
		/// </summary>
		public string UnselectedItemsStatusText
		{
			get { return ( string ) GetValue( UnselectedItemsStatusTextProperty ); }
			private set { SetValue( _unselectedItemsStatusTextProperty, value ); }
		}

		/// <summary>
		/// Gets the status text of the right-hand list.
		/// </summary>
		public string SelectedItemsStatusText
		{
			get { return ( string ) GetValue( SelectedItemsStatusTextProperty ); }
			private set { SetValue( _selectedItemsStatusTextProperty, value ); }
		}

		/// <summary>
		/// Gets the true static Field that should be set to any control deriving from this class in order to set <see cref="SelectedItemsStatusText" />
		/// </summary>
		/// <returns>The true static Field that should be set to any control deriving from this class in order to set <see cref="SelectedItemsStatusText" /></returns>
		public static DependencyProperty SelectedItemsStatusTextProperty
		{
			get { return _selectedItemsStatusTextProperty.DependencyProperty; }
		}

		/// <summary>
		/// Gets the true static Field that should be set to any control deriving from this class in order to set <see cref="UnselectedItemsStatusText" />
		/// </summary>
		/// <returns>The true static Field that should be set to any control deriving from this class in order to set <see cref="UnselectedItemsStatusText" /></returns>
		public static DependencyProperty UnselectedItemsStatusTextProperty
		{
			get { return _unselectedItemsStatusTextProperty.DependencyProperty; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Prompts the user to select one or more computers to deploy to.
		/// </summary>
		/// <returns>The computers that were selected by the user, or null if the operation was aborted.</returns>
		public static IEnumerable<ComputerViewModel> BrowseComputers( )
		{
			var dialog = new BrowseComputersWindow( );
			// Returns null unless the dialog is confirmed. Save can only run with at least one
			// selected computer.
			return dialog.ShowDialog( App.ActiveWindow ) ? dialog.SelectedComputers : null;
		}

		/// <summary>
		/// Called when the tree selection or the collection changes.
		/// </summary>
		private void CollectionChanged( )
		{
			Prompt.ShowWaitPointer( );
			// AllUnselectedComputers receives every computer of the tree collection, including
			// already selected ones. Deselecting uses it to decide whether a computer returns to
			// the left list.
			AllUnselectedComputers.Clear( );
			UnselectedComputers.Clear( );

			// With no tree selection the left list stays empty. SelectedComputers is kept across
			// tree changes.
			if ( Tree.SelectedCollection != null )
			{
				// Matching is by name, ignoring case, so a selected computer is hidden from the
				// left list even when the entry is a different instance.
				var selectedNames = SelectedComputers.ToHashSet( item => Assert.NotNull( item ).Name, StringComparer.CurrentCultureIgnoreCase );
				AllUnselectedComputers.AddRange( Tree.SelectedCollection.Computers );
				UnselectedComputers.AddItems( AllUnselectedComputers.Where( item => item != null && !selectedNames.Contains( item.Name ) ) );
			}
		}

		private void CommandBinding_OnExecuted( object sender, ExecutedRoutedEventArgs e )
		{
			// Marks the command handled so it is not routed further.
			e.Handled = true;
		}

		private void DeselectItemCommand_CanExecute( object sender, [NotNull] CanExecuteRoutedEventArgs e )
		{
			// Before the window has loaded, CanExecute keeps its default of false.
			if ( !IsLoaded )
			{
				return;
			}

			// A parameter read as true acts on every item in the list; otherwise only on the
			// highlighted items.
			if ( e.Parameter.Reflect( ).AsBool( ) )
			{
				e.CanExecute = SelectedList.AllItemCount > 0;
			}
			else
			{
				e.CanExecute = SelectedList.SelectedItems.Count > 0;
			}
		}

		private void DeselectItemCommand_Executed( object sender, [NotNull] ExecutedRoutedEventArgs e )
		{
			// Materialised before removal, because removing items changes the list's contents and
			// selection that the query reads.
			var items = (e.Parameter.Reflect( ).AsBool( ) ? SelectedList.AllItems.OfType<ComputerViewModel>( ) : SelectedList.SelectedItems.OfType<ComputerViewModel>( )).ToList( );
			SelectedComputers.RemoveItems( items );
			var unselectedNames = AllUnselectedComputers.ToHashSet( item => Assert.NotNull( item ).Name, StringComparer.CurrentCultureIgnoreCase );
			// Only computers from the current tree collection go back to the left list; others
			// simply leave the selection.
			UnselectedComputers.AddItems( items.Where( item => item != null && unselectedNames.Contains( item.Name ) ) );
		}

		private void OnSelectedComputersChanged( object sender, WatchCollectionChangeEventArgs<ComputerViewModel> e )
		{
			RefreshSelectedStatusText( );
		}

		/// <summary>
		/// Forwards the property change to the instance event.
		/// </summary>
		private static void OnSelectedItemsStatusTextChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var handler = ( ( BrowseComputersWindow)d).SelectedItemsStatusTextChanged;
			if ( handler != null )
			{
				handler( d, e );
			}
		}

		private void OnUnselectedComputersChanged( object sender, WatchCollectionChangeEventArgs<ComputerViewModel> watchCollectionChangeEventArgs )
		{
			RefreshUnselectedStatusText( );
		}

		private static void OnUnselectedItemsStatusTextChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var handler = ( ( BrowseComputersWindow)d).UnselectedItemsStatusTextChanged;
			if ( handler != null )
			{
				handler( d, e );
			}
		}

		private void RefreshSelectedStatusText( )
		{
			var text = chosenFormat.Plural( SelectedComputers.Count );
			SelectedItemsStatusText = text;
		}

		private void RefreshUnselectedStatusText( )
		{
			var text = computerFormat.Plural( UnselectedComputers.Count );
			if ( UnselectedList.SelectedItems.Count > 0 )
			{
				// With three items highlighted, this appends " (3 selected)".
				text += selectedFormat.FormatWith( UnselectedList.SelectedItems.Count );
			}

			UnselectedItemsStatusText = text;
		}

		private void SaveCommand_CanExecute( object sender, [NotNull] CanExecuteRoutedEventArgs e )
		{
			e.CanExecute = IsLoaded && SelectedComputers.IsNotEmpty( );
		}

		private void SaveCommand_Executed( object sender, ExecutedRoutedEventArgs e )
		{
			this.Close( true );
		}

		private void SelectItemCommand_CanExecute( object sender, [NotNull] CanExecuteRoutedEventArgs e )
		{
			if ( !IsLoaded )
			{
				return;
			}

			if ( e.Parameter.Reflect( ).AsBool( ) )
			{
				e.CanExecute = UnselectedList.AllItemCount > 0;
			}
			else
			{
				e.CanExecute = UnselectedList.SelectedItems.Count > 0;
			}
		}

		private void SelectItemCommand_Executed( object sender, [NotNull] ExecutedRoutedEventArgs e )
		{
			var items = (e.Parameter.Reflect( ).AsBool( ) ? UnselectedList.AllItems.OfType<ComputerViewModel>( ) : UnselectedList.SelectedItems.OfType<ComputerViewModel>( )).ToList( );
			UnselectedComputers.RemoveItems( items );
			// AllUnselectedComputers is left untouched, so a later deselect can put these items
			// back.
			SelectedComputers.AddItems( items );
		}

		/// <summary>
		/// Occurs when <see cref="SelectedItemsStatusText" /> changes.
		/// </summary>
		public event DependencyPropertyChangedEventHandler SelectedItemsStatusTextChanged;

		private void SelectedList_MouseDoubleClick( object sender, MouseButtonEventArgs e )
		{
			// Double-clicks on empty list space are ignored.
			if ( SelectedList.IsMouseOverItem( ) )
			{
				GeneralCommands.MoveItemLeft.Execute( null, this );
			}
		}

		private void SelectedList_OnSelectionChanged( object sender, EventArgs e )
		{
			RefreshSelectedStatusText( );
		}

		private void SelectedList_PreviewKeyDown( object sender, [NotNull] KeyEventArgs e )
		{
			try
			{
				// Enter moves only the highlighted items. When nothing can move, the key is left
				// unhandled.
				if ( e.Key == Key.Return && GeneralCommands.MoveItemLeft.CanExecute( false, this ) )
				{
					GeneralCommands.MoveItemLeft.Execute( false, this );
					e.Handled = true;
				}
			}
			catch ( Exception ex )
			{
				// The error is shown as a warning instead of escaping the key handler.
				Prompt.Warning( ex );
			}
		}

		private void Tree_SelectionChanged( object sender, EventArgs e )
		{
			try
			{
				// The tree may change at any time, so failures while reloading are reported rather
				// than thrown.
				CollectionChanged( );
			}
			catch ( Exception ex )
			{
				Prompt.Warning( ex );
			}
		}

		/// <summary>
		/// Occurs when <see cref="UnselectedItemsStatusText" /> changes.
		/// </summary>
		public event DependencyPropertyChangedEventHandler UnselectedItemsStatusTextChanged;

		private void UnselectedList_MouseDoubleClick( object sender, MouseButtonEventArgs e )
		{
			if ( UnselectedList.IsMouseOverItem( ) )
			{
				GeneralCommands.MoveItemRight.Execute( null, this );
			}
		}

		private void UnselectedList_OnSelectionChanged( object sender, EventArgs e )
		{
			RefreshUnselectedStatusText( );
		}

		private void UnselectedList_PreviewKeyDown( object sender, [NotNull] KeyEventArgs e )
		{
			try
			{
				if ( e.Key == Key.Return && GeneralCommands.MoveItemRight.CanExecute( false, this ) )
				{
					GeneralCommands.MoveItemRight.Execute( false, this );
					e.Handled = true;
				}
			}
			catch ( Exception ex )
			{
				Prompt.Warning( ex );
			}
		}

		#endregion
	}
}
