/*
 * A modal picker with two lists: computers of the group chosen in GroupList fill the left
 * (unselected) list, and commands, double-clicks or Return move them to and from the right
 * (selected) list. Two view-model collections back the lists, and their Changed events refresh two
 * read-only status-text properties. _currentGroupIds records the shown group's computer ids, so a
 * deselected computer goes back to the left list only if it belongs to that group. Changing or
 * updating the group rebuilds only the left list, so selections persist across groups.
 * SelectComputers shows the window as a dialog and returns the chosen computers, or null if it is
 * not confirmed.
 */
namespace QuabeNix.QuaneVik.Spiceworks {
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Linq;
   using System.Runtime.CompilerServices;
   using System.Windows;
   using System.Windows.Input;
   using Commands;
   using Containers;
   using Controls;
   using Diagnostics;
   using General;
   using Issues;
   using Application;
   using QuaneVik.Integration;
   using QuaneVik.Preferences;
   using QuabeNix.Spiceworks;

   using Application=System.Windows.Application;

   [PublicAPI]
   public sealed partial class SelectSpiceworksComputersWindow {
      /// <summary>
      /// Read-only dependency property: the key stays private so only this class can set the value,
      /// and the public static property exposes just the DependencyProperty.
      /// </summary>
      [NotNull]
      private static readonly DependencyPropertyKey _selectedItemsStatusTextProperty
         = DependencyProperty.RegisterReadOnly("SelectedItemsStatusText",
                                               typeof(String),
                                               typeof(SelectSpiceworksComputersWindow),
                                               new FrameworkPropertyMetadata(null));

      [NotNull]
      private static readonly DependencyPropertyKey _unselectedItemsStatusTextProperty
         = DependencyProperty.RegisterReadOnly("UnselectedItemsStatusText",
                                               typeof(String),
                                               typeof(SelectSpiceworksComputersWindow),
                                               new FrameworkPropertyMetadata(null));

      /// <summary>
      /// Each format holds two forms separated by '|' and is passed to Plural together with a
      /// count.
      /// </summary>
      private static readonly String computerFormat = "{0} Co_mputer|{0} Co_mputers";
      private static readonly String chosenFormat = "{0} _Target|{0} _Targets";
      private static readonly String selectedFormat = " ({0} selected)";

      /// <summary>
      /// Ids of the computers in the group now shown. RefreshComputersList clears it and
      /// ShowGroupComputers fills it. If a computer from group A is selected and the user switches
      /// to group B, deselecting it removes it from both lists, because its id is not in this set.
      /// </summary>
      private readonly HashSet<Int32> _currentGroupIds = new HashSet<Int32>();
      public readonly ViewModelCollection<SpiceworksComputerViewModel> SelectedComputers = new ViewModelCollection<SpiceworksComputerViewModel>();
      private readonly ViewModelCollection<SpiceworksComputerViewModel> UnselectedComputers = new ViewModelCollection<SpiceworksComputerViewModel>();

      public SelectSpiceworksComputersWindow() {
         InitializeComponent();

         // This subscription is made before the design-mode check. Updates are routed through the
         // Dispatcher to OnGroupUpdated.
         SpiceworksGroup.Updated.Subscribe(e => Dispatcher.SafeInvoke(OnGroupUpdated, e));

         // In the designer, skip the collection handlers, status text and saved settings.
         if (this.GetIsDesignMode())
            return;

         SelectedComputers.Changed.Subscribe(OnSelectedComputersChanged);
         UnselectedComputers.Changed.Subscribe(OnUnselectedComputersChanged);

         // Set the initial status text here, because the Changed handlers only run on later
         // changes.
         RefreshSelectedStatusText();
         RefreshUnselectedStatusText();

         // The settings object is disposed as soon as the window size has been read.
         using(var settings = this.Settings())
            settings.ReadWindowSize(this);
      }

      public String SelectedItemsStatusText {
         get { return (String)GetValue(SelectedItemsStatusTextProperty); }
         private set { SetValue(_selectedItemsStatusTextProperty, value); }
      }

      public static DependencyProperty SelectedItemsStatusTextProperty {
         get { return _selectedItemsStatusTextProperty.DependencyProperty; }
      }

      private SpiceworksGroupViewModel SelectedSpiceworksGroup {
         get { return GroupList.SelectedSpiceworksGroup; }
      }

      public String UnselectedItemsStatusText {
         get { return (String)GetValue(UnselectedItemsStatusTextProperty); }
         private set { SetValue(_unselectedItemsStatusTextProperty, value); }
      }

      public static DependencyProperty UnselectedItemsStatusTextProperty {
         get { return _unselectedItemsStatusTextProperty.DependencyProperty; }
      }

      /// <summary>
      /// A true parameter means "move all", which needs only a non-empty list. Otherwise at least
      /// one highlighted item is required. Before the window loads, CanExecute keeps its default.
      /// </summary>
      private void DeselectItemCommand_CanExecute(Object sender, CanExecuteRoutedEventArgs e) {
         if (!IsLoaded) return;

         if (e.Parameter.Reflect().AsBool()) {
            e.CanExecute = SelectedList.AllItemCount > 0;
            return;
         }

         e.CanExecute = SelectedList.SelectedItems.Count > 0;
      }

      private void DeselectItemCommand_Executed(Object sender, ExecutedRoutedEventArgs e) {
         Prompt.ShowWaitPointer();

         // Copied with ToList before either collection changes, so removing items cannot disturb
         // the source being enumerated.
         var items
            = (e.Parameter.Reflect().AsBool() ? SelectedList.AllItems : SelectedList.SelectedItems)
               .OfType<SpiceworksComputerViewModel>()
               .ToList();

         SelectedComputers.RemoveItems(items);
         // Items from other groups are removed from the selection but not shown on the left.
         UnselectedComputers.AddItems(items.Where(item => _currentGroupIds.Contains(item.ComputerId)));

         // The moved items become the highlight in the left list, so the user can see where they
         // went.
         UnselectedList.SelectedItems.ResetWith(items.Where(item => _currentGroupIds.Contains(item.ComputerId)));
         SelectedList.SelectedItems.Clear();
      }

      private void GroupList_SelectionChanged(Object sender, EventArgs e) {
         RefreshComputersList();
      }

      /// <summary>
      /// Updates for any group other than the one shown are ignored.
      /// </summary>
      private void OnGroupUpdated(SpiceworksGroupId id) {
         if (SelectedSpiceworksGroup != null && SelectedSpiceworksGroup.Model.Id == id)
            RefreshComputersList();
      }

      private void OnSelectedComputersChanged(Object sender, WatchCollectionChangeEventArgs<SpiceworksComputerViewModel> e) {
         RefreshSelectedStatusText();
      }

      private void OnUnselectedComputersChanged(Object sender, WatchCollectionChangeEventArgs<SpiceworksComputerViewModel> watchCollectionChangeEventArgs) {
         RefreshUnselectedStatusText();
      }

      private void UnselectedList_OnSelectionChanged(Object sender, EventArgs e) {
         RefreshUnselectedStatusText();
      }

      /// <summary>
      /// Both the left list and the id set are cleared. With no group selected they stay empty,
      /// while SelectedComputers is left untouched.
      /// </summary>
      private void RefreshComputersList() {
         Prompt.ShowWaitPointer();

         UnselectedComputers.Clear();
         _currentGroupIds.Clear();

         if (SelectedSpiceworksGroup != null)
            ShowGroupComputers();
      }

      private void RefreshSelectedStatusText() {
         var value = chosenFormat.Plural(SelectedComputers.Count);

         SelectedItemsStatusText = value;
      }

      /// <summary>
      /// Example: 5 computers on the left with 2 highlighted gives the plural form of
      /// computerFormat for 5, followed by " (2 selected)".
      /// </summary>
      private void RefreshUnselectedStatusText() {
         var value = computerFormat.Plural(UnselectedComputers.Count);

         if (UnselectedList.SelectedItems.Count > 0)
            value += selectedFormat.FormatWith(UnselectedList.SelectedItems.Count);

         UnselectedItemsStatusText = value;
      }

      /// <summary>
      /// Disabled by default, and any exception is logged and also leaves the command disabled.
      /// </summary>
      private void SaveCommand_CanExecute(Object sender, CanExecuteRoutedEventArgs e) {
         e.CanExecute = false;

         if (!IsLoaded) return;

         try {
            e.CanExecute = IsLoaded && SelectedComputers.IsNotEmpty();
         }
         catch(Exception error) {
            Log.Current.Warning(error);
            e.CanExecute = false;
         }
      }

      private void SaveCommand_Executed(Object sender, ExecutedRoutedEventArgs e) {
         this.Close(true);
      }

      /// <summary>
      /// A cancelled dialog returns null rather than an empty sequence, so callers must check for
      /// it. ToList takes a snapshot of the selected collection.
      /// </summary>
      public static IEnumerable<SpiceworksComputerViewModel> SelectComputers() {
         Prompt.ShowWaitPointer();

         var window = new SelectSpiceworksComputersWindow();

         return window.ShowDialog(Application.Current.GetActiveWindow())
                   ? window.SelectedComputers.ToList()
                   : null;
      }

      private void SelectedList_MouseDoubleClick(Object sender, MouseButtonEventArgs e) {
         try {
            Prompt.ShowWaitPointer();

            // Only a double-click that lands on an item moves it, not one on empty space.
            if (SelectedList.IsMouseOverItem())
               GeneralCommands.MoveItemLeft.Execute(null, this);
         }
         catch(Exception error) {
            Prompt.Warning(error);
         }
      }

      private void SelectedList_OnSelectionChanged(Object sender, EventArgs e) {
         RefreshSelectedStatusText();
      }

      private void SelectedList_PreviewKeyDown(Object sender, KeyEventArgs e) {
         try {
            // Return moves only the highlighted items (parameter false). Marking the key handled
            // keeps the list from also processing it.
            if (e.Key == Key.Return && GeneralCommands.MoveItemLeft.CanExecute(false, this)) {
               GeneralCommands.MoveItemLeft.Execute(false, this);
               e.Handled = true;
            }
         }
         catch(Exception error) {
            Prompt.Warning(error);
         }
      }

      private void SelectItemCommand_CanExecute(Object sender, CanExecuteRoutedEventArgs e) {
         if (!IsLoaded) return;

         if (e.Parameter.Reflect().AsBool()) {
            e.CanExecute = UnselectedList.AllItemCount > 0;
            return;
         }

         e.CanExecute = UnselectedList.SelectedItems.Count > 0;
      }

      /// <summary>
      /// Every moved item goes to the selected side, so no group filter is needed here.
      /// </summary>
      private void SelectItemCommand_Executed(Object sender, ExecutedRoutedEventArgs e) {
         Prompt.ShowWaitPointer();

         var items
            = (e.Parameter.Reflect().AsBool() ? UnselectedList.AllItems : UnselectedList.SelectedItems)
               .OfType<SpiceworksComputerViewModel>()
               .ToList();

         UnselectedComputers.RemoveItems(items);
         SelectedComputers.AddItems(items);

         SelectedList.SelectedItems.ResetWith(items);
         UnselectedList.SelectedItems.Clear();
      }

      private void ShowDiagnoseCommand_Executed(Object sender, ExecutedRoutedEventArgs e) {
         DiagnoseWindow.Show(e.Parameter.AsError());
      }

      /// <summary>
      /// With ManualOverride set, the group's computers are fetched from the server on each call
      /// and wrapped in new view models. Otherwise the group's existing Computers view is used.
      /// </summary>
      private void ShowGroupComputers() {
         WatchCollectionView<SpiceworksComputerViewModel> list;

         if (SelectedSpiceworksGroup != null) {
            if (SpiceworksSettings.Current.ManualOverride) {
               var groupComputers = new ViewModelCollection<SpiceworksComputerViewModel>();

               SpiceworksSettings.Current.Server.GetGroupComputers(SelectedSpiceworksGroup.Model).ForEach(item => groupComputers.Add(new SpiceworksComputerViewModel(item)));

               list = groupComputers.View;
            }
            else
               list = SelectedSpiceworksGroup.Computers;
            // Matching is by ComputerId rather than by instance, because the manual-override path
            // creates fresh view models. Example: if computer 7 is already selected, the new
            // instance with id 7 is kept off the left list.
            var selectedIds = SelectedComputers.ToHashSet(item => item.ComputerId);

            // Every id in the group is recorded, including ones already selected, so deselecting
            // them later returns them to the left list.
            _currentGroupIds.AddItems(list.Select(item => item.ComputerId));

            UnselectedComputers.AddItems(list.Where(item => !selectedIds.Contains(item.ComputerId)));
         }

         // Forces commands to re-query CanExecute, since the list contents changed outside any
         // command.
         Application.Current.UpdateCommands();
      }

      private void UnselectedList_MouseDoubleClick(Object sender, MouseButtonEventArgs e) {
         try {
            Prompt.ShowWaitPointer();

            if (UnselectedList.IsMouseOverItem())
               GeneralCommands.MoveItemRight.Execute(null, this);
         }
         catch(Exception error) {
            Prompt.Warning(error);
         }
      }

      private void UnselectedList_PreviewKeyDown(Object sender, KeyEventArgs e) {
         try {
            if (e.Key == Key.Return && GeneralCommands.MoveItemRight.CanExecute(false, this)) {
               GeneralCommands.MoveItemRight.Execute(false, this);
               e.Handled = true;
            }
         }
         catch(Exception error) {
            Prompt.Warning(error);
         }
      }

      private void Window_Loaded(Object sender, RoutedEventArgs e) {
         if (this.GetIsDesignMode())
            return;

         // Both lists bind to views sorted by Name, so newly added items appear in order. These
         // are set on Loaded, which then performs the first fill.
         SelectedList.ItemsSource = SelectedComputers.ToSortedCollectionViewSource("Name", ListSortDirection.Ascending).View;
         UnselectedList.ItemsSource = UnselectedComputers.ToSortedCollectionViewSource("Name", ListSortDirection.Ascending).View;

         ShowGroupComputers();
      }
      private void SyncGroup_OnExecuted(Object sender, ExecutedRoutedEventArgs e) {
         // This relies on SyncGroup_OnCanExecute having confirmed that a group is selected.
         SpiceworksSettingsViewModel.Current.SyncGroup(SelectedSpiceworksGroup.Model.Id);
      }

      private void SyncGroup_OnCanExecute(Object sender, CanExecuteRoutedEventArgs e) {
         e.CanExecute = SelectedSpiceworksGroup != null;
      }
   }
}
