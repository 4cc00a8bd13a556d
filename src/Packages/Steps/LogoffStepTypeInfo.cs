/*
 * Describes the logoff step type, marked with the attribute that StepTypeInfo's static constructor
 * gathers through Plugin.GetAll. It supplies the caption, editor, icon, view-model type, sort
 * position and user group, and creates LogoffStepViewModel instances.
 */
using System;
using System.Windows.Media;
using QuabeNix.QuaneVik.Commands;

namespace QuabeNix.QuaneVik.Packages.Steps {
    [StepTypeInfo]
    internal sealed class LogoffStepTypeInfo
        : StepTypeInfo
    {
        public override String Caption
        {
            // The underscore marks the access key.
            get { return "_Logoff"; }
        }

        public override Type EditorType
        {
            get { return typeof( LogoffStepEditor ); }
        }

        public override ImageSource Icon
        {
            get { return ApplicationIcons.LogoffStep; }
        }

        public override Type ViewModelType
        {
            get { return typeof( LogoffStepViewModel ); }
        }

        public override Int32 SortOrder
        {
            get { return 2; }
        }

        public override PackageStepGroup Group
        {
            get { return PackageStepGroup.User; }
        }

        public override PackageStepViewModel CreateViewModel( PackageViewModel package ) {
            // Each call wraps a fresh LogoffStep for the given package.
            return new LogoffStepViewModel( package, new LogoffStep() );
        }
    }
}
