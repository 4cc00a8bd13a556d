/*
 * Edits a package's ordered list of steps in a WPF window, through routed command handlers that
 * add, duplicate, delete, move, cut, copy and paste steps in the Editor control. Most editing
 * commands depend on the license mode and on whether the package has a shared database. Open
 * either reuses a visible window that already edits the same saved package or creates a window
 * whose DataContext is a clone of the given view model. Steps go through the clipboard as JSON
 * strings under a custom format name, while nested packages are pasted from arrays of package ids.
 * Loading subscribes to changes in the local package collection, closing or unloading
 * unsubscribes, and _isClosing changes how a removal of the edited package is handled while the
 * save prompt is shown.
 */
namespace QuabeNix.QuaneVik.Packages
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Diagnostics;
   using System.Linq;
   using System.Windows;
   using System.Windows.Data;
   using System.Windows.Input;
   using Application;
   using Containers;
   using Controls;
   using Data;
   using DevExpress.Xpf.Editors;
   using Diagnostics;
   using General;
   using License;
   using QuaneVik;
   using Packages.Steps;
   using Prompt = QuabeNix.Prompt;

   internal sealed partial class PackageWindow : AAWindow, INotifyPropertyChanged
   {
      /// <summary>
      /// Nullable Boolean with a null default; the constructor binds it two-way to the Editor's
      /// property of the same name, so a change on either side reaches the other.
      /// </summary>
      [NotNull]
      public static readonly DependencyProperty AreSelectedStepsEnabledProperty = DependencyProperty.Register("AreSelectedStepsEnabled", typeof(Boolean?), typeof(PackageWindow), new FrameworkPropertyMetadata(null));

      /// <summary>
      /// Anchor for Duplicate and New Step: a duplicate goes right after it, and a new step goes at
      /// its index plus one.
      /// </summary>
      [NotNull]
      public static readonly DependencyProperty SelectedStepProperty = DependencyProperty.Register("SelectedStep", typeof(PackageStepViewModel), typeof(PackageWindow), new FrameworkPropertyMetadata(null));

      /// <summary>
      /// Clipboard format name used by both copy and paste, so both sides must use this same value
      /// for pasting to find copied steps.
      /// </summary>
      private static readonly string _stepClipboardName = typeof(PackageStepViewModel).FullName;

      /// <summary>
      /// True only while Window_Closing shows the save prompt; PackagesChanged reads it to choose
      /// between closing the window and resetting the package.
      /// </summary>
      private bool _isClosing;

      /// <summary>
      ///   Step to show.
      /// </summary>
      private PackageStepViewModel _showStep;

      /// <summary>
      /// Called with the package id after the first save of a new package; every Open call replaces
      /// it, even when an existing window is reused.
      /// </summary>
      private Action<PackageId> CallBackOnSave;

      /// <summary>
      /// Private, so windows are made only through Open; the binding is set after
      /// InitializeComponent because Editor exists only from then on.
      /// </summary>
      private PackageWindow()
      {
         InitializeComponent();
         using (var settings = this.Settings())
            settings.ReadWindowSize(this);
         SetBinding(AreSelectedStepsEnabledProperty, new Binding("AreSelectedStepsEnabled") { Source = Editor, Mode = BindingMode.TwoWay });
      }

      public Boolean? AreSelectedStepsEnabled
      {
         [DebuggerStepThrough]
         get { return (Boolean?)GetValue(AreSelectedStepsEnabledProperty); }
         [DebuggerStepThrough]
         set { SetValue(AreSelectedStepsEnabledProperty, value); }
      }

      /// <summary>
      /// Runs the lookup on the application dispatcher and waits, so it can be read from any
      /// thread; gives null when no PackageWindow is open.
      /// </summary>
      public static PackageWindow Current
      {
         get { return App.Current.Dispatcher.SafeInvokeWait(() => Application.Current.Windows.OfType<PackageWindow>().FirstOrDefault()); }
      }

      /// <summary>
      /// Null when DataContext is cleared or is not a PackageViewModel; CanExecute handlers
      /// dereference it inside try blocks, so a null there ends in CanExecute false through the
      /// catch.
      /// </summary>
      public PackageViewModel Package
      {
         get { return DataContext as PackageViewModel; }
      }

      public PackageStepViewModel SelectedStep
      {
         [DebuggerStepThrough]
         get { return (PackageStepViewModel)GetValue(SelectedStepProperty); }
         [DebuggerStepThrough]
         set { SetValue(SelectedStepProperty, value); }
      }

      /// <summary>
      /// The view model passed to Open; for a newly created window, DataContext holds a clone of it
      /// instead.
      /// </summary>
      private PackageViewModel SourcePackage { get; set; }

      private void CloseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         Close();
      }

      /// <summary>
      /// Cut is disabled for packages with a shared database because it also deletes; Copy stays
      /// allowed. Otherwise both need a non-free license, at least one selected step, and every
      /// selected item must be a PackageStepViewModel.
      /// </summary>
      private void CutCopyStepCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         e.CanExecute = false;
         // Before the window is loaded, Editor and Package may not be set up, so the command stays
         // disabled.
         if (!IsLoaded)
            return;
         try
         {
            if (e.Command == ApplicationCommands.Cut && Package.SharedDatabase != null)
               e.CanExecute = false;
            else
               e.CanExecute = ProductLicenseViewModel.Current.IsNotFreeMode && Editor.SelectedSteps.OfType<PackageStepViewModel>().Any()     // PDQD-4569 only enable of at least 1 step is selected
                  && Editor.SelectedSteps.All(item => item is PackageStepViewModel);      // PDQD-4564 disable if any nested packages are selected
         }
         catch (Exception ex)
         {
            Log.Current.Debug(ex);
            e.CanExecute = false;
         }
      }

      private void CutCopyStepCommand_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         try
         {
            // Each selected step's model is converted to the transfer format and then to a JSON
            // string; the clipboard holds a list of these strings.
            var cuttingSteps = Editor.SelectedSteps.OfType<PackageStepViewModel>().Select(item => item.Model.ToTransfer().ToJson()).ToList();
            ClipboardEx.SetData(_stepClipboardName, cuttingSteps);

            // Requeries command states so Paste is enabled at once without waiting for the next
            // requery.
            Application.Current.UpdateCommands();

            // Deletion runs only after the clipboard write succeeded; if the write throws, nothing
            // is deleted and a warning is shown.
            if (e.Command == ApplicationCommands.Cut)
               DeleteSelectedSteps();
         }
         catch (Exception ex)
         {
            Prompt.Warning(ex);
         }
      }

      private void DeleteCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         e.CanExecute = false;
         if (!IsLoaded)
            return;
         try
         {
            // The selection must be smaller than the whole step list, so at least one step always
            // remains; with 3 steps, selecting all 3 disables Delete.
            e.CanExecute = ProductLicenseViewModel.Current.IsNotFreeMode && Editor.SelectedSteps.OfType<PackageStepViewModel>().Any() && Editor.SelectedSteps.All(item => item is PackageStepViewModel) && Editor.SelectedSteps.Count() < Package.Steps.Count && Package.SharedDatabase == null;
         }
         catch (Exception ex)
         {
            Log.Current.Debug(ex);
            e.CanExecute = false;
         }
      }

      private void DeleteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         try
         {
            Prompt.ShowWaitPointer();
            DeleteSelectedSteps();
         }
         catch (Exception ex)
         {
            Prompt.Warning(ex);
         }
      }

      /// <summary>
      /// Callers enable deletion only when at least one step is selected, which keeps the Max below
      /// from running on an empty sequence.
      /// </summary>
      private void DeleteSelectedSteps()
      {
         var selectedItems = Editor.SelectedSteps.OfType<PackageStepViewModel>().ToList();
         // Gives each selected step its 1-based position in AllItems and takes the largest. For
         // example, with A,B,C,D,E and B,C selected, the positions are 2 and 3, so the result is
         // 3; this must be worked out before removal shifts the positions.
         var maxIndex = selectedItems.Select(item => Editor.List.AllItems.OfType<PackageStepViewModel>().TakeWhile(x => x != item).Count() + 1).Max();      // determine the max index x + 1 here before delete to get correct offset due to variable step height for wrapped text. using + 1 JIC it's 0

         Package.Steps.RemoveItems(selectedItems);
         // Clamped against the count after removal: in the example, A,D,E remain, so AllItemCount
         // is 3 and maxIndex becomes 2.
         if (maxIndex >= Editor.List.AllItemCount)
            maxIndex = Editor.List.AllItemCount - 1;

         // 1-based counter captured by the lambda; each item compares, then increments, so with
         // maxIndex 2 the first item fails (1) and the second, D, matches (2).
         var count = 1;
         var stepToSelect = Editor.List.AllItems.OfType<PackageStepViewModel>().FirstOrDefault(item => count++ == maxIndex);
         Editor.List.SelectItem(stepToSelect);
      }

      private void DuplicateCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         e.CanExecute = false;
         if (!IsLoaded)
            return;
         try
         {
            // PDQD-4552 don't let local packages be edited if shared (forcing nested packages to the bottom, read-only)
            e.CanExecute = ProductLicenseViewModel.Current.IsNotFreeMode && SelectedStep != null && Package.SharedDatabase == null;
         }
         catch (Exception ex)
         {
            Log.Current.Debug(ex);
            e.CanExecute = false;
         }
      }

      private void DuplicateCommand_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         try
         {
            Prompt.ShowWaitPointer();
            if (ProductLicenseViewModel.Current.IsNotFreeMode)
            {
               var step = SelectedStep;
               if (step != null)
               {
                  // The model is duplicated and wrapped in a new view model for this package, then
                  // placed directly below the original and selected.
                  var duplicateStep = PackageStepViewModel.Create(Package, step.Model.Duplicate());
                  Package.Steps.InsertAfter(step, duplicateStep); // insert after duplicated step
                  SelectedStep = duplicateStep;
               }
            }
         }
         catch (Exception ex)
         {
            Prompt.Warning(ex);
         }
      }

      private void MoveItemUp_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         if (Package != null)
         {
            // The selection is copied before the move command runs, then re-applied so the moved
            // steps stay selected.
            var selectedSteps = Editor.SelectedSteps.ToList();
            Package.Commands.MoveSelectedStepUp.Execute(Editor.SelectedSteps);
            Editor.List.SelectItems(selectedSteps);
         }
      }

      private void MoveItemUp_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         // With no Package, CanExecute is left at its default of false.
         if (Package != null)
            e.CanExecute = Package.Commands.MoveSelectedStepUp.CanExecute(Editor.SelectedSteps);
      }

      private void MoveItemDown_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         if (Package != null)
         {
            var selectedSteps = Editor.SelectedSteps.ToList();
            Package.Commands.MoveSelectedStepDown.Execute(Editor.SelectedSteps);
            Editor.List.SelectItems(selectedSteps);
         }
      }

      private void MoveItemDown_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         if (Package != null)
            e.CanExecute = Package.Commands.MoveSelectedStepDown.CanExecute(Editor.SelectedSteps);
      }

      private void NewStepCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         e.CanExecute = false;
         if (!IsLoaded)
            return;
         try
         {
            // Adding steps needs a non-free license and a package without a shared database.
            e.CanExecute = ProductLicenseViewModel.Current.IsNotFreeMode && Package.SharedDatabase == null; // PDQD-4552 don't let local packages be edited if shared (forcing nested packages to the bottom, read-only)
         }
         catch (Exception ex)
         {
            Log.Current.Debug(ex);
            e.CanExecute = false;
         }
      }

      private void NewStepCommand_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         try
         {
            Prompt.ShowWaitPointer();
            // The command parameter must be a StepTypeInfo; any other value makes the cast throw,
            // and a warning is shown instead.
            var type = (StepTypeInfo)e.Parameter;
            var newStep = type.CreateViewModel(Package);
            var selectedStepIndex = Package.Steps.IndexOf(SelectedStep);
            Package.Steps.Insert(selectedStepIndex + 1, newStep);
            Editor.List.SelectedItem = newStep;
         }
         catch (Exception ex)
         {
            Prompt.Warning(ex);
         }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raises PropertyChanged for the given name when there is a subscriber.
      /// </summary>
      private void OnPropertyChanged(String propertyName)
      {
         if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }

      /// <summary>
      ///   Does not check if the corresponding <see cref="PackageViewModel" /> exists.
      /// </summary>
      /// <remarks>
      ///   If <see cref="PackageViewModel.Id" /> is <see langword="null" />, this returns a new non-public Local Package <see cref="Window" />.
      ///   If a Local Package <see cref="Window" /> is already open, then that window is activated and returned, otherwise a new non-public Local Package <see cref="Window" /> is opened to edit the <see cref="PackageViewModel" />.
      /// </remarks>
      /// <param name="callbackOnSave"> Callback on save is used because the operation is async, which allows the tree node to be displayed </param>
      [NotNull]
      public static PackageWindow Open(PackageViewModel package, PackageStepViewModel step = null, Action<PackageId> callbackOnSave = null)
      {
         // The search for an open window runs only on the dispatcher thread; called from
         // elsewhere, a new window is always created.
         Prompt.ShowWaitPointer();
         PackageWindow packageWindow = null;
         // Position in the source package, used to find the matching step in the clone or in the
         // reused window's list; -1 means the step is absent.
         var stepIndex = package.Steps.IndexOf(step);

         if (App.Current.Dispatcher.CheckAccess())
         {
            // see if this is already being edited
            packageWindow = Application.Current.Windows.OfType<PackageWindow>().FirstOrDefault(item => !item.Package.IsNew && item.Package.Id == package.Id && item.IsVisible);
            // A reused window gets the step selected here, because _showStep is applied only in
            // Window_Loaded.
            if (packageWindow != null && stepIndex > -1)
               packageWindow.Editor.List.SelectItem(stepIndex);
         }

         if (packageWindow == null)
         {
            packageWindow = new PackageWindow();
            // The window edits a clone, not the view model that was passed in.
            packageWindow.DataContext = package.Clone();
         }

         packageWindow.CallBackOnSave = callbackOnSave;
         // Runs on every Open, for new and reused windows alike.
         packageWindow.Package.InitDefaultSteps();
         // Maps the step by index into the window's own list; the Count check keeps the index in
         // range for that list.
         if (step != null && package.Steps.Contains(step) && packageWindow.Package.Steps.Count > stepIndex)
            packageWindow._showStep = packageWindow.Package.Steps[stepIndex];

         packageWindow.SourcePackage = package;
         packageWindow.Show();
         packageWindow.Activate();
         return packageWindow;
      }

      private void PackagesChanged(object sender, WatchCollectionChangeEventArgs<PackageViewModel> e)
      {
         // Reacts only to a removal whose old item has the same Id as the edited package.
         if (e.HasOldItem && Package != null && e.OldItem.Id == Package.Id)
         {
            // Outside the save prompt the window closes; while the prompt is open, the edited
            // package is reset through ResetNew instead.
            if (!_isClosing)
            {
               DataContext = null;     // if the person deletes a package being edited, clear the DataContext or there could be a memory leak
               Close();
            }
            else
               Package.ResetNew();
         }
      }

      private void PasteStepCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         e.CanExecute = false;
         if (!IsLoaded)
            return;
         try
         {
            // Copied steps can be pasted even into a package with a shared database, but nested
            // package ids can be pasted only when there is none.
            if (ProductLicenseViewModel.Current.IsNotFreeMode)
               e.CanExecute = ClipboardEx.HasData(_stepClipboardName)                                                 // pasting step(s)
                              || (ClipboardEx.HasData<PackageId[]>() && Package.SharedDatabase == null);             // PDQD-4552 don't let local packages be edited if shared (forcing nested packages to the bottom, read-only), pasting nested package(s) from packages window
         }
         catch (Exception ex)
         {
            Log.Current.Debug(ex);
            e.CanExecute = false;
         }
      }

      private void PasteStepCommand_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         try
         {
            if (ClipboardEx.HasData(_stepClipboardName))
            {
               var json = ClipboardEx.GetData<List<String>>(_stepClipboardName);
               if (json != null)
               {
                  // get the copied steps
                  var copiedSteps = json.Select(item => TransferFormat.Json.Parse(item)).Select(PackageStep.Import).Select(item => PackageStepViewModel.Create(Package, item)).Reverse().ToList();
                  // The list was reversed because every step is inserted at the same index and
                  // pushes earlier ones down. For example, copied [X,Y] becomes [Y,X]; inserting Y
                  // at 2, then X at 2, leaves X,Y in copied order, and copiedSteps.Last() is X.
                  if (copiedSteps.IsNotEmpty())
                  {
                     // determine where the pasted steps get inserted at, if a step is selected, insert pasted steps after that, otherwise insert at end
                     var insertAtIndex = 0;
                     // The insert index is one past the highest selected step: steps selected at 0
                     // and 2 give 3. With nothing selected the steps are appended; if only
                     // ListBoxItems are selected, the index stays 0.
                     if (Editor.SelectedSteps.OfType<PackageStepViewModel>().IsNotEmpty())
                        insertAtIndex = Editor.SelectedSteps.OfType<PackageStepViewModel>().Max(item => Package.Steps.IndexOf(item) + 1);
                     else if (Editor.SelectedSteps.OfType<System.Windows.Controls.ListBoxItem>().IsEmpty())
                        insertAtIndex = Package.Steps.Count;

                     // actually insert the steps
                     foreach (var step in copiedSteps)
                        Package.Steps.Insert(insertAtIndex, step);

                     // select the last pasted item
                     Editor.List.SelectedItem = copiedSteps.Last();
                  }
               }
            }
            else if (ClipboardEx.HasData<PackageId[]>())
            {
               // Nested steps are chained, each inserted after the previous one, starting after
               // the last selected step; an id whose package is not found is skipped.
               var ids = ClipboardEx.GetData<PackageId[]>();
               var selectedItem = Editor.SelectedSteps.OfType<PackageStepViewModel>().LastOrDefault();

               foreach (var id in ids)
               {
                  var package = PackageViewModel.Get(id);
                  if (package != null)
                  {
                     // The nested step's title is taken from the referenced package's name.
                     var newNestedStep = new NestedPackageStepViewModel(Package, new NestedPackageStep(id));
                     newNestedStep.Title = package.Name;
                     Package.Steps.InsertAfter(selectedItem, newNestedStep);
                     selectedItem = newNestedStep;
                  }

                  Editor.List.SelectedItem = selectedItem;
               }
            }
         }
         catch (Exception ex)
         {
            Prompt.Warning(ex);
         }
      }

      /// <returns>
      ///   <see langword="true" /> if the Package has been saved, not saved or not changed, otherwise <see langword="false" />.
      /// </returns>
      private Boolean PromptForSave()
      {
         // Yes runs Save on this window and succeeds only if no changes remain; No returns true,
         // so the window closes without saving; Cancel returns false.
         var result = Prompt.YesNoCancel("You have unsaved changes to this package, save now?", MessageBoxResult.Yes);
         switch (result)
         {
            case MessageBoxResult.Yes:
               ApplicationCommands.Save.Execute(null, this);
               return !Package.IsChanged;

            case MessageBoxResult.Cancel:
               return false;
         }

         return true;
      }

      private void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         e.CanExecute = false;
         if (!IsLoaded)
            return;
         try
         {
            // Save is enabled for changed packages and for packages that have never been given an
            // Id.
            e.CanExecute = Package.IsChanged || Package.Id == null;
         }
         catch (Exception ex)
         {
            Log.Current.Debug(ex);
            e.CanExecute = false;
         }
      }

      private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         try
         {
            Prompt.ShowWaitPointer();
            // Captured first, so navigation and the callback run only for a package that was new
            // before this save.
            var isNew = Package.IsNew;
            Package.AcceptChanges();

            if (isNew)
            {
               // Looks up the saved package by its Id and shows its node in the main window, then
               // passes the Id to the callback.
               var package = PackageViewModel.Get(Package.Id);
               if (package != null)
                  NavigationCommands.GoToPage.Execute(package.Node, App.MainWindow);
               if (CallBackOnSave != null)
                  CallBackOnSave(Package.Id);
            }
         }
         catch (Exception ex)
         {
            Prompt.Warning(ex);
         }
      }

      private void Window_Closing(object sender, CancelEventArgs e)
      {
         // No prompt while the session is ending; Activate brings this window forward before the
         // dialog appears.
         if (!FrameworkApplication.Current.IsSessionEnding && Package != null && Package.IsChanged)
         {
            Activate();
            _isClosing = true;
            e.Cancel = !PromptForSave();
            _isClosing = false;
         }
         // Unsubscribes only when the close goes ahead, so a cancelled close keeps receiving
         // package changes.
         if (!e.Cancel)
            PackageViewModel.AllLocalPackages.Changed.Unsubscribe(PackagesChanged);
      }

      private void Window_Loaded(object sender, RoutedEventArgs e)
      {
         // Applies the step requested by Open once Editor is ready.
         if (_showStep != null && Editor != null)
            Editor.ShowStep = _showStep;
         // Paired with the unsubscribes in Window_Closing and Window_Unloaded.
         PackageViewModel.AllLocalPackages.Changed.Subscribe(PackagesChanged);
         QA.QAApplication.WindowOpened(this);
      }

      private void Window_Unloaded(object sender, RoutedEventArgs e)
      {
         PackageViewModel.AllLocalPackages.Changed.Unsubscribe(PackagesChanged);
      }
   }
}
