/*
 * Edits a step that runs another package and lets the user open the target package in its own
 * window or choose a different one. GoToPage is enabled only after the control has loaded and only
 * when its parameter is a package. Opening and choosing show a wait pointer and report exceptions
 * as warnings instead of letting them escape.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace QuabeNix.QuaneVik.Packages.Steps
{
  /// <summary>
  /// Interaction logic for NestedPackageStepEditor.xaml
  /// </summary>
  internal partial class NestedPackageStepEditor
  {
    public NestedPackageStepEditor()
    {
      InitializeComponent();
    }

    NestedPackageStepViewModel Step
    {
      get { return DataContext as NestedPackageStepViewModel; }
    }

    void GoToPage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = false;

      if ( !IsLoaded )
        return;

      try
      {
        e.CanExecute = e.Parameter is PackageViewModel;
      }
      catch ( Exception ex )
      {
        Diagnostics.Log.Current.Debug(ex);
        e.CanExecute = false;
      }
    }

    void GoToPage_OnExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        Prompt.ShowWaitPointer();

        PackageViewModel aPackage = e.Parameter as PackageViewModel;

        if ( aPackage != null )
          PackageWindow.Open(aPackage);
      }
      catch ( Exception ex )
      {
        Prompt.Warning(ex);
      }
    }

    void OpenCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        Prompt.ShowWaitPointer();

        PromptForSinglePackageEventArgs args = new PromptForSinglePackageEventArgs();
        args.Selection = Step.TargetPackage;

        // The prompt starts from the current target, and the new selection is written back only
        // when the prompt returns true, so cancelling keeps the old target.
        if ( PackageViewModel.CommandHandlers.PromptForSinglePackage(args) )
          Step.TargetPackage = args.Selection;
      }
      catch ( Exception ex )
      {
        Prompt.Warning(ex);
      }
    }
  }
}
