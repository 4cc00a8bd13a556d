/*
 * Describes the install step type: its caption, icon, editor control, view model type, sort value
 * and group. It also builds a view model for a given package around a new install step.
 */
namespace QuabeNix.QuaneVik.Packages.Steps {
    using System;
    using System.Windows.Media;

    using QuabeNix.QuaneVik.Commands;

    [StepTypeInfo]
    internal sealed class InstallStepTypeInfo : StepTypeInfo {
        public override string Caption {
            get { return "_Install"; }
        }

        public override Type EditorType {
            get { return typeof(InstallStepEditor); }
        }

        public override ImageSource Icon {
            get { return ApplicationIcons.InstallStep; }
        }

        public override Type ViewModelType {
            get { return typeof(InstallStepViewModel); }
        }

        public override int SortOrder {
            get { return 1; }
        }

        public override PackageStepGroup Group {
            get { return PackageStepGroup.Install; }
        }

        public override PackageStepViewModel CreateViewModel(PackageViewModel package) {
            // Each call creates a new, blank InstallStep, so no two view models made here share a
            // step.
            return new InstallStepViewModel(package, new InstallStep());
        }
    }
}
