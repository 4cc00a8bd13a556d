/*
 * Describes the reboot step type: its caption, editor, icon and view-model types, and sort order 1
 * in the Reboot group. For a package it creates a view model wrapping a new RebootStep.
 */
using System;
using System.Windows.Media;

namespace QuabeNix.QuaneVik.Packages.Steps
{
  [StepTypeInfo]
  class RebootStepTypeInfo : StepTypeInfo
  {
    public override string Caption
    {
      get { return "_Reboot"; }
    }
    public override Type EditorType
    {
      get { return typeof(RebootStepEditor); }
    }
    public override ImageSource Icon
    {
      get { return ApplicationIcons.RebootStep; }
    }
    public override Type ViewModelType
    {
      get { return typeof(RebootStepViewModel); }
    }
    public override int SortOrder
    {
      get { return 1; }
    }
    public override Commands.PackageStepGroup Group
    {
      // The sleep step type shares this group, with sort order 2.
      get { return Commands.PackageStepGroup.Reboot; }
    }

    public override PackageStepViewModel CreateViewModel(PackageViewModel package)
    {
      return new RebootStepViewModel(package, new RebootStep());
    }
  }
}
