/*
 * Describes the nested-package step type: a menu caption with an underscore access key, its
 * editor, icon and view-model types, and sort order 3 in the install group. For a package it
 * builds a view model around a new empty step.
 */
using System;
using System.Windows.Media;

namespace QuabeNix.QuaneVik.Packages.Steps
{
  [StepTypeInfo]
  class NestedPackageStepTypeInfo : StepTypeInfo
  {
    public override string Caption
    {
      get { return "_Nested Package"; }
    }
    public override Type EditorType
    {
      get { return typeof(NestedPackageStepEditor); }
    }
    public override ImageSource Icon
    {
      get { return ApplicationIcons.NestedPackage; }
    }
    public override Type ViewModelType
    {
      get { return typeof(NestedPackageStepViewModel); }
    }
    public override int SortOrder
    {
      // The reboot step type uses 1 and the sleep step type uses 2.
      get { return 3; }
    }
    public override Commands.PackageStepGroup Group
    {
      get { return Commands.PackageStepGroup.Install; }
    }

    public override PackageStepViewModel CreateViewModel(PackageViewModel package)
    {
      return new NestedPackageStepViewModel(package, new NestedPackageStep());
    }
  }
}
