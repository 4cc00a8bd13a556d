/*
 * Describes the sleep step type: its caption, editor, icon and view-model types, and sort order 2
 * in the Reboot group. For a package it creates a view model wrapping a new SleepStep.
 */
using System;
using System.Windows.Media;

namespace QuabeNix.QuaneVik.Packages.Steps
{
  [StepTypeInfo]
  class SleepStepTypeInfo : StepTypeInfo
  {
    public override string Caption
    {
      get { return "_Sleep"; }
    }
    public override Type EditorType
    {
      get { return typeof(SleepStepEditor); }
    }
    public override ImageSource Icon
    {
      get { return ApplicationIcons.SleepStep; }
    }
    public override Type ViewModelType
    {
      get { return typeof(SleepStepViewModel); }
    }
    public override int SortOrder
    {
      get { return 2; }
    }
    public override Commands.PackageStepGroup Group
    {
      // Same group as the reboot step type, which has sort order 1.
      get { return Commands.PackageStepGroup.Reboot; }
    }

    public override PackageStepViewModel CreateViewModel(PackageViewModel package)
    {
      return new SleepStepViewModel(package, new SleepStep());
    }
  }
}
